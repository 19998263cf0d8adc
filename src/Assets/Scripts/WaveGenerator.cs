/*
 * Drives the ocean swell and the spawning of one shared breaking Wave. Each frame Update advances
 * the four Gerstner phase terms, in managed code when Mathfx.IsEditor is true and otherwise
 * through the native _Update. Once the player has first gone past waveBreakBeachDistance, it
 * respawns the Wave whenever that Wave is inactive and a random interval has passed. Initialise
 * must run before offsets are asked for: it copies the Environment settings, builds the beach
 * frame and the cumulative distance bands, and prepares either the cached managed factors or the
 * native state. CalculateOffset and CalculateColourOffset then let other components displace
 * points by the swell plus the Wave's own offset.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class WaveGenerator : MonoBehaviour
{
	private Player player;
	private Arrow arrow;
	/// <summary>
	/// Wave travel direction flattened onto the XZ plane and normalised in Initialise; it sets the
	/// rotation that gives beachNormal and beachTangent.
	/// </summary>
	private Vector3 waveDirection;
	public Vector3 beachNormal;
	public Vector3 beachTangent;
	public Quaternion directionRotation;
	public float falloffDistance = 200f;
	public float minDistanceOffset = 20f;
	/// <summary>
	/// Horizontal displacement vector of the first swell component, waveVector1 * waveLength1 /
	/// (2π) * amplitude1; it stays zero until Initialise runs on the managed path.
	/// </summary>
	private Vector2 ampFactor1;
	public float amplitude1 = 0.25f;
	public float frequency1 = 1f;
	public float waveLength1 = 8f;
	public Vector2 waveVector1 = new Vector2(0.1f, -0.8f);
	/// <summary>
	/// frequency1 * Time.time, the time part of the first component's phase; only the managed path
	/// in Update advances it.
	/// </summary>
	private float ft1;
	private Vector2 ampFactor2;
	public float amplitude2 = 0.125f;
	public float frequency2 = 2f;
	public float waveLength2 = 4f;
	public Vector2 waveVector2 = new Vector2(1f, -0.5f);
	private float ft2;
	private Vector2 ampFactor3;
	public float amplitude3 = 0.0625f;
	public float frequency3 = 4f;
	public float waveLength3 = 2f;
	public Vector2 waveVector3 = new Vector2(-2f, -1f);
	private float ft3;
	private Vector2 ampFactor4;
	public float amplitude4 = 0.03125f;
	public float frequency4 = 8f;
	public float waveLength4 = 1f;
	public Vector2 waveVector4 = new Vector2(-4f, -5f);
	private float ft4;
	public float waveCalmDistance = 5f;
	public float waveShrinkDistance = 50f;
	public float waveSpreadDistance = 50f;
	public float waveBreakDistance = 10f;
	public float waveSteepenDistance = 30f;
	public float waveApproachDistance = 60f;
	/// <summary>
	/// Filled by Initialise as running sums of the band widths above, so each value is a distance
	/// from the beach line along beachNormal. With the defaults: calm 5, shrink 55, spread 105,
	/// break 115, steepen 145, and maxBeachDistance 205.
	/// </summary>
	public float waveCalmBeachDistance;
	public float waveShrinkBeachDistance;
	public float waveSpreadBeachDistance;
	public float waveBreakBeachDistance;
	public float waveSteepenBeachDistance;
	public float maxBeachDistance;
	public float beachWidth;
	public Wave wave;
	public Vector3 wavePeak;
	/// <summary>
	/// Time of the last spawn; Update compares it with currentSpawnRate, which is redrawn from
	/// [minSpawnRate, maxSpawnRate] on every spawn.
	/// </summary>
	private float lastSpawnTime;
	public float minSpawnRate = 5f;
	public float maxSpawnRate = 3f;
	private float currentSpawnRate;
	public float minSpeedX = -2f;
	public float maxSpeedX = 2f;
	public float minSpeedZ = -7f;
	public float maxSpeedZ = -5f;
	public float minHeight = 4f;
	public float maxHeight = 10f;
	public float minStartAngle = 10f;
	public float maxStartAngle = 15f;
	public float minBreakAngle = 80f;
	public float maxBreakAngle = 100f;
	public float minEndAngle = 200f;
	public float maxEndAngle = 220f;
	public float minTubeWidthRatio = 2f;
	public float maxTubeWidthRatio = 4f;
	public float minCrashWidthRatio = 0.5f;
	public float maxCrashWidthRatio = 1f;
	public float minCurlWidthRatio = 1f;
	public float maxCurlWidthRatio = 2f;
	public float minWallWidthRatio = 2f;
	public float maxWallWidthRatio = 4f;
	public float minFalloffWidthRatio = 5f;
	public float maxFalloffWidthRatio = 20f;
	public float minWidthGrowthRate = 0.5f;
	public float maxWidthGrowthRate = 2f;
	public float minClosingShrinkRate = 0.1f;
	public float maxClosingShrinkRate = 0.4f;
	private Transform playerTransform;
	private Vector3 spawnPosition;
	/// <summary>
	/// Number of ordinary waves still to come before a big one; SpawnWave counts it down and
	/// redraws it when it reaches zero.
	/// </summary>
	private int bigWaveCounter = 5;
	private float bigWavePercentBonus = 0.2f;
	public bool spawningWaves;

	/// <summary>
	/// Native counterparts of the managed maths, linked into the player itself; they are used
	/// whenever Mathfx.IsEditor is false.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void _InitialiseWaveGenerator(WaveGeneratorData data);

	[DllImport("__Internal")]
	private static extern void _Update(float time);

	[DllImport("__Internal")]
	private static extern Vector3 _CalculateGerstnerOffset(Vector3 position);

	[DllImport("__Internal")]
	private static extern Vector3 _CalculateOffset(Vector3 position);

	[DllImport("__Internal")]
	private static extern VertexData _CalculateColourOffset(Vector3 position);

	[DllImport("__Internal")]
	private static extern float _GetBeachDistance(Vector3 position);

	[DllImport("__Internal")]
	public static extern void _CalculateOffsets(Vector3[] originalVerts, Vector3[] modifiedVerts, int vertCount, Vector3 offsetPos);

	private void Awake()
	{
		// FindWithTag returns null when no object has the tag, so a scene without the Player,
		// Arrow or Wave tags fails here with a null reference.
		player = (Player)GameObject.FindWithTag("Player").GetComponent("Player");
		arrow = (Arrow)GameObject.FindWithTag("Arrow").GetComponent(typeof(Arrow));
		wave = (Wave)GameObject.FindWithTag("Wave").GetComponent(typeof(Wave));
		spawningWaves = false;
		// The integer overload of Random.Range excludes its upper bound, so this gives 5, 6 or 7
		// ordinary waves before the first big one.
		bigWaveCounter = UnityEngine.Random.Range(5, 8);
	}

	private void Start()
	{
	}

	private void Update()
	{
		// Only the managed path needs the cached phase terms; the native path keeps its own time
		// through _Update.
		if (Mathfx.IsEditor)
		{
			ft1 = frequency1 * Time.time;
			ft2 = frequency2 * Time.time;
			ft3 = frequency3 * Time.time;
			ft4 = frequency4 * Time.time;
		}
		else
		{
			_Update(Time.time);
		}
		if (spawningWaves)
		{
			// A new wave starts only after the previous one has gone back to Inactive and the
			// drawn interval has elapsed since the last spawn.
			if (wave.state == WaveState.Inactive && Time.time - lastSpawnTime > currentSpawnRate)
			{
				lastSpawnTime = Time.time;
				currentSpawnRate = UnityEngine.Random.Range(minSpawnRate, maxSpawnRate);
				SpawnWave(true);
			}
		}
		else if (player.GetBeachDistance() > waveBreakBeachDistance)
		{
			// Spawning waits for the player's first move past the break band; nothing shown here
			// sets the flag back to false.
			spawningWaves = true;
		}
	}

	public Vector3 CalculateOffset(Vector3 position)
	{
		if (Mathfx.IsEditor)
		{
			// The swell is applied first, and the Wave then offsets the already displaced point,
			// so the breaking wave rides on top of the swell.
			position = CalculateGerstnerOffset(position);
			position = wave.GetWaveOffset(position);
			return position;
		}
		return _CalculateOffset(position);
	}

	public VertexData CalculateColourOffset(Vector3 position)
	{
		if (Mathfx.IsEditor)
		{
			position = CalculateGerstnerOffset(position);
			return wave.GetWaveColourOffset(position);
		}
		return _CalculateColourOffset(position);
	}

	public Vector3 CalculateGerstnerOffset(Vector3 position)
	{
		if (Mathfx.IsEditor)
		{
			// Fades the vertical swell in with distance from the beach, using minDistance =
			// -minDistanceOffset and ampFactor = 1/falloffDistance. With the defaults, a beach
			// distance of -20 gives 0, 80 gives 0.5, and 180 or more gives 1.
			float falloff = Mathf.Clamp01((GetBeachDistance(position) - minDistance) * ampFactor);
			Vector2 flatPosition = new Vector2(position.x, position.z);
			float phase1 = Vector2.Dot(waveVector1, flatPosition) - ft1;
			float phase2 = Vector2.Dot(waveVector2, flatPosition) - ft2;
			float phase3 = Vector2.Dot(waveVector3, flatPosition) - ft3;
			float phase4 = Vector2.Dot(waveVector4, flatPosition) - ft4;
			// Gerstner motion: each component pulls the point along its wave vector by ampFactorN
			// * sin(phase). The falloff scales only the height, not this horizontal shift.
			Vector2 displaced = flatPosition - (ampFactor1 * Mathf.Sin(phase1) + ampFactor2 * Mathf.Sin(phase2) + ampFactor3 * Mathf.Sin(phase3) + ampFactor4 * Mathf.Sin(phase4));
			// The input y is ignored; the result's y is the summed cosine height scaled by
			// falloff, so it is an absolute surface height.
			float y = (amplitude1 * Mathf.Cos(phase1) + amplitude2 * Mathf.Cos(phase2) + amplitude3 * Mathf.Cos(phase3) + amplitude4 * Mathf.Cos(phase4)) * falloff;
			return new Vector3(displaced.x, y, displaced.y);
		}
		return _CalculateGerstnerOffset(position);
	}

	/// <summary>
	/// Both fields are set only on the managed path of Initialise and are read in the falloff
	/// formula of CalculateGerstnerOffset.
	/// </summary>
	private float minDistance;

	private float ampFactor;

	public void SpawnWave(bool isBreaking)
	{
		wave.breaking = isBreaking;
		// Every spawn reuses the single Wave object, moving it back to the fixed spawn point
		// derived in Initialise.
		wave.transform.position = spawnPosition;
		wave.velocity = new Vector3(UnityEngine.Random.Range(minSpeedX, maxSpeedX), 0f, UnityEngine.Random.Range(minSpeedZ, maxSpeedZ));
		// When the counter runs out, the height goes above maxHeight by up to bigWavePercentBonus
		// of it. With maxHeight 10 that is 10 to 12; otherwise the height is drawn from
		// [minHeight, maxHeight] and the counter drops by one.
		if (bigWaveCounter == 0)
		{
			wave.maxHeight = maxHeight + UnityEngine.Random.Range(0f, maxHeight * bigWavePercentBonus);
			bigWaveCounter = UnityEngine.Random.Range(5, 8);
		}
		else
		{
			wave.maxHeight = UnityEngine.Random.Range(minHeight, maxHeight);
			bigWaveCounter--;
		}
		wave.startAngle = UnityEngine.Random.Range(minStartAngle, maxStartAngle);
		wave.breakAngle = UnityEngine.Random.Range(minBreakAngle, maxBreakAngle);
		wave.endAngle = UnityEngine.Random.Range(minEndAngle, maxEndAngle);
		wave.tubeWidthRatio = UnityEngine.Random.Range(minTubeWidthRatio, maxTubeWidthRatio);
		wave.crashWidthRatio = UnityEngine.Random.Range(minCrashWidthRatio, maxCrashWidthRatio);
		wave.curlWidthRatio = UnityEngine.Random.Range(minCurlWidthRatio, maxCurlWidthRatio);
		wave.wallWidthRatio = UnityEngine.Random.Range(minWallWidthRatio, maxWallWidthRatio);
		wave.falloffWidthRatio = UnityEngine.Random.Range(minFalloffWidthRatio, maxFalloffWidthRatio);
		wave.widthGrowthRate = UnityEngine.Random.Range(minWidthGrowthRate, maxWidthGrowthRate);
		// In debug builds this logs when the wave's sideways speed is at least as large as its
		// width growth rate.
		if (wave.widthGrowthRate <= Mathf.Abs(wave.velocity.x) && Debug.isDebugBuild)
		{
			Debug.Log("Wave width with shrink" + wave.velocity.x);
		}
		wave.closingShrinkRate = UnityEngine.Random.Range(minClosingShrinkRate, maxClosingShrinkRate);
		wave.Initialise();
		// Normalises the height over the full possible range, big waves included. With heights 4
		// to 10 the denominator is 12 - 4 = 8, so height 4 gives 0, 10 gives 0.75 and 12 gives 1.
		float fill = (wave.maxHeight - minHeight) / (maxHeight + maxHeight * bigWavePercentBonus - minHeight);
		arrow.SetWaveQuality(fill);
		// Time to cross the approach band is that band's width divided by the speed along
		// beachNormal. With normal (0,0,1), velocity (0,0,-6) and approach 60, d = 10 s, so the
		// peak is 60 units shoreward of spawn, at the steepen distance 145.
		Vector3 v = Vector3.Project(wave.velocity, beachNormal);
		float d = waveApproachDistance / v.magnitude;
		wavePeak = spawnPosition + wave.velocity * d;
		arrow.targetPoint = wavePeak;
	}

	public void Initialise(Environment environment)
	{
		waveDirection = environment.waveDirection;
		waveDirection.y = 0f;
		waveDirection.Normalize();
		// Rotates the wave direction onto -Z. For a direction of -Z this is the identity, giving
		// beachNormal +Z and beachTangent +X.
		directionRotation = Quaternion.FromToRotation(waveDirection, -Vector3.forward);
		beachNormal = directionRotation * Vector3.forward;
		beachTangent = directionRotation * Vector3.right;
		falloffDistance = environment.falloffDistance;
		minDistanceOffset = environment.minDistanceOffset;
		amplitude1 = environment.amplitude1;
		frequency1 = environment.frequency1;
		waveLength1 = environment.waveLength1;
		waveVector1 = environment.waveVector1;
		amplitude2 = environment.amplitude2;
		frequency2 = environment.frequency2;
		waveLength2 = environment.waveLength2;
		waveVector2 = environment.waveVector2;
		amplitude3 = environment.amplitude3;
		frequency3 = environment.frequency3;
		waveLength3 = environment.waveLength3;
		waveVector3 = environment.waveVector3;
		amplitude4 = environment.amplitude4;
		frequency4 = environment.frequency4;
		waveLength4 = environment.waveLength4;
		waveVector4 = environment.waveVector4;
		waveCalmDistance = environment.waveCalmDistance;
		waveShrinkDistance = environment.waveShrinkDistance;
		waveSpreadDistance = environment.waveSpreadDistance;
		waveBreakDistance = environment.waveBreakDistance;
		waveSteepenDistance = environment.waveSteepenDistance;
		waveApproachDistance = environment.waveApproachDistance;
		// The bands are stacked outward from the beach, so the spawn sits at the sum of all widths
		// and the peak at the start of the approach band.
		waveCalmBeachDistance = waveCalmDistance;
		waveShrinkBeachDistance = waveCalmBeachDistance + waveShrinkDistance;
		waveSpreadBeachDistance = waveShrinkBeachDistance + waveSpreadDistance;
		waveBreakBeachDistance = waveSpreadBeachDistance + waveBreakDistance;
		waveSteepenBeachDistance = waveBreakBeachDistance + waveSteepenDistance;
		maxBeachDistance = waveSteepenBeachDistance + waveApproachDistance;
		beachWidth = environment.beachWidth;
		// The spawn point lies on beachNormal at maxBeachDistance, moved along world X by the
		// environment's offset.
		spawnPosition = beachNormal * maxBeachDistance;
		spawnPosition.x += environment.spawnXOffset;
		// Gives the arrow a target before the first wave has spawned; SpawnWave later replaces it
		// with the computed peak.
		wavePeak = beachNormal * waveSteepenBeachDistance;
		arrow.targetPoint = wavePeak;
		minSpawnRate = environment.minSpawnRate;
		maxSpawnRate = environment.maxSpawnRate;
		minSpeedX = environment.minSpeedX;
		maxSpeedX = environment.maxSpeedX;
		minSpeedZ = environment.minSpeedZ;
		maxSpeedZ = environment.maxSpeedZ;
		minHeight = environment.minHeight;
		maxHeight = environment.maxHeight;
		minStartAngle = environment.minStartAngle;
		maxStartAngle = environment.maxStartAngle;
		minBreakAngle = environment.minBreakAngle;
		maxBreakAngle = environment.maxBreakAngle;
		minEndAngle = environment.minEndAngle;
		maxEndAngle = environment.maxEndAngle;
		minTubeWidthRatio = environment.minTubeWidthRatio;
		maxTubeWidthRatio = environment.maxTubeWidthRatio;
		minCrashWidthRatio = environment.minCrashWidthRatio;
		maxCrashWidthRatio = environment.maxCrashWidthRatio;
		minCurlWidthRatio = environment.minCurlWidthRatio;
		maxCurlWidthRatio = environment.maxCurlWidthRatio;
		minWallWidthRatio = environment.minWallWidthRatio;
		maxWallWidthRatio = environment.maxWallWidthRatio;
		minFalloffWidthRatio = environment.minFalloffWidthRatio;
		maxFalloffWidthRatio = environment.maxFalloffWidthRatio;
		minWidthGrowthRate = environment.minWidthGrowthRate;
		maxWidthGrowthRate = environment.maxWidthGrowthRate;
		minClosingShrinkRate = environment.minClosingShrinkRate;
		maxClosingShrinkRate = environment.maxClosingShrinkRate;
		if (Mathfx.IsEditor)
		{
			// Wave number k = 2π/λ. For component 1 with the defaults, k ≈ 0.785, so ampFactor1 ≈
			// (0.1, -0.8) / 0.785 * 0.25 ≈ (0.032, -0.255).
			float waveNumber = 2f * Mathf.PI / waveLength1;
			ampFactor1 = waveVector1 / waveNumber * amplitude1;
			waveNumber = 2f * Mathf.PI / waveLength2;
			ampFactor2 = waveVector2 / waveNumber * amplitude2;
			waveNumber = 2f * Mathf.PI / waveLength3;
			ampFactor3 = waveVector3 / waveNumber * amplitude3;
			waveNumber = 2f * Mathf.PI / waveLength4;
			ampFactor4 = waveVector4 / waveNumber * amplitude4;
			minDistance = -minDistanceOffset;
			ampFactor = 1f / falloffDistance;
		}
		else
		{
			// The native side receives the swell settings and beachNormal by value and derives its
			// own factors.
			WaveGeneratorData data;
			data.beachNormal = beachNormal;
			data.falloffDistance = falloffDistance;
			data.minDistanceOffset = minDistanceOffset;
			data.amplitude1 = amplitude1;
			data.frequency1 = frequency1;
			data.waveLength1 = waveLength1;
			data.waveVector1 = waveVector1;
			data.amplitude2 = amplitude2;
			data.frequency2 = frequency2;
			data.waveLength2 = waveLength2;
			data.waveVector2 = waveVector2;
			data.amplitude3 = amplitude3;
			data.frequency3 = frequency3;
			data.waveLength3 = waveLength3;
			data.waveVector3 = waveVector3;
			data.amplitude4 = amplitude4;
			data.frequency4 = frequency4;
			data.waveLength4 = waveLength4;
			data.waveVector4 = waveVector4;
			_InitialiseWaveGenerator(data);
		}
		// Restarts the spawn timer, so the first wave comes no sooner than one drawn interval
		// after setup.
		lastSpawnTime = Time.time;
		currentSpawnRate = UnityEngine.Random.Range(minSpawnRate, maxSpawnRate);
		// Only looked up once; later calls keep the cached transform.
		if (!playerTransform)
		{
			GameObject gameObject = GameObject.FindWithTag("Player");
			playerTransform = gameObject.transform;
		}
		wave.defaultColour = environment.defaultColour;
		wave.shadowColour = environment.shadowColour;
		wave.foamColour = environment.foamColour;
		// The Wave is rebuilt with the new colours and then forced to Inactive, which lets
		// Update's spawn check treat it as free.
		wave.Initialise();
		wave.state = WaveState.Inactive;
	}

	public float GetBeachDistance(Vector3 position)
	{
		if (Mathfx.IsEditor)
		{
			// Signed distance of the point from a line through the origin along the beach,
			// measured in the XZ plane along beachNormal.
			return position.x * beachNormal.x + position.z * beachNormal.z;
		}
		return _GetBeachDistance(position);
	}
}
