/*
 * Keeps a 3D arrow in front of the game camera, aimed from above the player toward targetPoint,
 * with its colour and size set by a wave quality factor and an optional blink. Start resolves
 * references and caches the touch rectangle, while MyUpdate does the placement and must be called
 * from elsewhere.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
	public GameCamera gameCamera;
	public WaveGenerator waveGenerator;
	public Player player;
	public Vector3 cameraOffset = new Vector3(0.0f, 2.0f, 5.0f);
	
	public Color worstColour = Color.red;
	public Color bestColour = Color.green;
	private float worstScale = 0.5f;
	
	private Transform thisTransform;
	private Transform cameraTransform;
	private Transform playerTransform;
	private Material arrowMaterial;
	public bool FlashArrow;
	
	public Vector3 wavePeak;
	public Vector3 targetPoint;

	private float minXScreen = 0.42f;
	private float maxXScreen = 0.57f;
	private float minYScreen = 0.75f;
	private float maxYScreen = 0.95f;
	float minX;
	float maxX;
	float minY;
	float maxY;

	// Use this for initialization
	void Start ()
	{
		FlashArrow = false;
		
		thisTransform = transform;
		
		if (!gameCamera)
		{			
			GameObject gameCameraObject = GameObject.FindWithTag("MainCamera");
			gameCamera = (GameCamera)gameCameraObject.GetComponent(typeof(GameCamera));
		}
		cameraTransform = gameCamera.transform;	
		
		if (!waveGenerator)
		{
			GameObject waveGeneratorObject = GameObject.FindWithTag("WaveGenerator");
			waveGenerator = (WaveGenerator)waveGeneratorObject.GetComponent(typeof(WaveGenerator));
		}

		if (!player)
		{
			GameObject playerObject = GameObject.FindWithTag("Player");
			player = (Player)playerObject.GetComponent(typeof(Player));
		}
		playerTransform = player.transform;
		
		arrowMaterial = ((MeshRenderer)gameObject.GetComponent(typeof(MeshRenderer))).material;
		
		// These bounds are captured once at Start; on a 1024-pixel-wide screen minX and maxX come
		// to about 430 and 584.
		minX = minXScreen * Screen.width;
		maxX = maxXScreen * Screen.width;
		minY = minYScreen * Screen.height;
		maxY = maxYScreen * Screen.height;
	}
	
	void Update()
	{
		// t steps every eighth of a second, so a flashing arrow is hidden for 0.125 s out of every
		// 0.25 s.
		int	t = (int)(Time.time * 8.0f);
		
		if ((t & 1) == 0 && FlashArrow) {
			gameObject.renderer.enabled = false;
		}
		else {			
			gameObject.renderer.enabled = true;
		}
		
	}
	
	public bool IsPressed()
	{
		for (int i = 0; i < Input.touchCount; ++i) {
			Touch touch = Input.touches[i];
			// Finished touches are skipped, so only a finger still held inside the rectangle
			// counts as a press.
			if ( touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended) {
				continue;	
			}
			if (touch.position.x > minX && touch.position.x < maxX && touch.position.y > minY && touch.position.y < maxY) {
				return true;
			}
		}
		return false;
	}

	public void MyUpdate ()
	{
		Vector3 playerPosition = playerTransform.position;
		playerPosition.y += 5.0f;
	
		// Only cameraOffset's z (forward) and y (up) are used; its x has no effect.
		thisTransform.position = cameraTransform.position + cameraTransform.forward * cameraOffset.z + cameraTransform.up * cameraOffset.y;
		// The direction is taken from a point 5 units above the player position rather than from
		// its origin.
		thisTransform.forward = (targetPoint - playerPosition).normalized;
	}
	
	public void SetWaveQuality(float qualityFactor)
	{
		arrowMaterial.color = Color.Lerp(worstColour, bestColour, qualityFactor);
		
		// Quality 0 gives half size, 1 gives full size and 0.5 gives 0.75; Color.Lerp clamps its
		// factor, but this scale does not.
		float scaleFactor = worstScale + ((1 - worstScale) * qualityFactor);
		thisTransform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
	}
}
