/*
 * Holds public settings for waves, spawn ranges, the beach and colours. At start, it turns off
 * every object in FastMachineAnims when Mathfx.SlowMachine is set. SetRotation sets this object's
 * rotation.
 */
using UnityEngine;

public class Environment : MonoBehaviour {
	
	// I/O Variables
	public string Tutorial;
	public string TutorialSE;
	public string TutorialVE;
	public float DefaultEnergyLevel;
	public float DefaultEnergyLevel2;
	public string BeachStarName;

    public float spawnXOffset;

    public Material beachMaterialSolid;
    public Material beachMaterialCutout;

    public float minAlpha;
    public float minAlphaDistance;

	
	// Exposed Variables
	public float amplitude1 = 0.25f;
	public float frequency1 = 1.0f;
	public float waveLength1 = 8.0f;
	public Vector2 waveVector1 = new Vector2(0.1f, -0.8f);
	
	public float amplitude2 = 0.125f;
	public float frequency2 = 2.0f;
	public float waveLength2 = 4.0f;
	public Vector2 waveVector2 = new Vector2(1, -0.5f);
	
	public float amplitude3 = 0.0625f;
	public float frequency3 = 4.0f;
	public float waveLength3 = 2.0f;
	public Vector2 waveVector3 = new Vector2(-2f, -1f);
	
	public float amplitude4 = 0.03125f;
	public float frequency4 = 8.0f;
	public float waveLength4 = 1.0f;
	public Vector2 waveVector4 = new Vector2(-4f, -5f);
	
	public Vector3 waveDirection = new Vector3(0, 0, -1);
	
	public float falloffDistance = 100;
	public float minDistanceOffset = 50;
	
	public float waveCalmDistance = 10;
	public float waveShrinkDistance = 40;
	
	public float waveSpreadDistance = 50;
	public float waveBreakDistance = 15;
	public float waveSteepenDistance = 30;
	
	public float waveApproachDistance = 40;
	
	public float beachWidth = 156;
	
	/// <summary>
	/// Paired min and max values, none of them read within this class.
	/// </summary>
	public float minHeight = 6;
	public float maxHeight = 8;
	public float minSpawnRate = 5;
	public float maxSpawnRate = 3;
	public float minSpeedX = -1;
	public float maxSpeedX = 1;
	public float minSpeedZ = -8;
	public float maxSpeedZ = -6;
	public float minStartAngle = 10;
	public float maxStartAngle = 15;
	public float minBreakAngle = 45;
	public float maxBreakAngle = 45;
	public float minEndAngle = 200;
	public float maxEndAngle = 220;
	public float minTubeWidthRatio = 2;
	public float maxTubeWidthRatio = 4;
	public float minCrashWidthRatio = 0.5f;
	public float maxCrashWidthRatio = 1;
	public float minCurlWidthRatio = 1;
	public float maxCurlWidthRatio = 2;
	public float minWallWidthRatio = 2;
	public float maxWallWidthRatio = 4;
	public float minFalloffWidthRatio = 5;
	public float maxFalloffWidthRatio = 20;
	public float minWidthGrowthRate = 2;
	public float maxWidthGrowthRate = 4;
	public float minClosingShrinkRate = 0.1f;
	public float maxClosingShrinkRate = 0.2f;
	
	public Vector3 cameraBeachPosition = new Vector3(-4, 3, -10);
	
	public Color defaultColour = Color.blue;
	public Color shadowColour = Color.black;
	public Color foamColour = Color.white;

    public float maxAlpha = 1.0f;
    public float maxAlphaDistance = 30;

    public bool beachStart = true;

    public GameObject[] FastMachineAnims;
	
	void Start()
	{
		// Objects are disabled once here, and this class never re-enables them.
		if(Mathfx.SlowMachine) {
			// Every entry must be assigned, since each one is dereferenced.
			for(int i=0; i<FastMachineAnims.Length; i++) {
				FastMachineAnims[i].SetActiveRecursively(false);
			}
		}
	}
	
	void Update() {
	}
	
	/// <summary>
	/// Replaces the rotation outright, with no blending.
	/// </summary>
	public void SetRotation(Quaternion rotation)
	{	
		transform.rotation = rotation;
	}

}
