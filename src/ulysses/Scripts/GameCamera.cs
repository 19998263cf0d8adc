/*
 * Places and aims the main camera each LateUpdate according to a CameraState, which SetTransition
 * and SetBeachCamera choose and which the Beach state changes to Tutorial by itself. On top of
 * that it layers a sinusoidal sway and shake from ProcessShake, and an optional orbit around the
 * player started by SetOrbit. Awake caches components found by tag (game manager, player, wave,
 * ocean, wave generator, arrow) and the player's root and head bones, so those objects must exist
 * when the camera wakes. In the track-player state the camera follows a point on the sea surface
 * sampled from the wave generator and turns underwater effects on and off as it crosses the ocean
 * surface. After placement each frame it randomly drifts the sea rumble and wind sounds within
 * clamped ranges, schedules random ambient clips, and then updates the arrow.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour {

	public GameObject CameraPlaneBillboard;

	public ParticleEmitter spray;
    public GameObject sprayPlane;

	public AudioListener audioListener;
    public AudioSource windSound;
    public AudioSource seaRumble1;
    public AudioSource seaRumble2;
    public AudioSource ambientSound;
	
	public AudioClip windBackground;
    public AudioClip windSurfing;
    public AudioClip windTube;

    public AudioClip[] ambientSounds;

	public bool enableSpray = true;

	/// <summary>
	/// Start offset from the root bone, used by Awake and SetPosition; the camera is turned to face
	/// along -offset, back toward the target.
	/// </summary>
	public Vector3 offset = new Vector3(0f, 2f, 20f);
	/// <summary>
	/// Multiplied by Time.deltaTime to give the fraction of the remaining gap to targetPosition
	/// closed per frame; at 10 and 60 fps that is about a sixth. SetTransition and SetBeachCamera
	/// overwrite it.
	/// </summary>
	public float lerpSpeed = 10.0f;
	public Vector3 targetOffset = new Vector3(0f,0.25f,0f);

    /// <summary>
    /// Sea rumble bounds are given before scaling by audioManager.globalVolume; the Change value is
    /// the largest random step per frame.
    /// </summary>
    public float minSeaRumbleVolume = 0.05f;
    public float maxSeaRumbleVolume = 1.0f;
    public float maxSeaRumbleChange = 0.01f;

    public float minWindVolume = 0.05f;
    public float maxWindVolume = 1.0f;
    public float maxWindVolumeChange = 0.01f;

    public float minWindPitch = 0.5f;
    public float maxWindPitch = 2.0f;
    public float maxWindPitchChange = 0.01f;

    /// <summary>
    /// Ambient timing in seconds: a silent gap drawn from the Interval range, then playback cut off
    /// after a duration drawn from the Length range.
    /// </summary>
    public float minAmbientSoundInterval = 10.0f;
    public float maxAmbientSoundInterval = 20.0f;
    public float minAmbientSoundLength = 2.0f;
    public float maxAmbientSoundLength = 5.0f;

    /// <summary>
    /// InitialiseMaterials scales the RGB of this field by 0.6 in place and sets its alpha, so
    /// every call darkens it again.
    /// </summary>
    public Color underwaterColour = new Color(0,0,1,0.5f);

	/// <summary>
	/// Written by ProcessShake each frame, already rotated into the camera's orientation.
	/// </summary>
	public Vector3 shakeOffset = new Vector3(0,0,0);
	/// <summary>
	/// Rotated as (x, y, 0) by the camera rotation; the z that results is dropped when stored back
	/// into a Vector2.
	/// </summary>
	public Vector2 tiltOffset = new Vector2(0,0);

	/// <summary>
	/// Idle sway used whenever no shake is running: each axis is sin(sync + speed * Time.time) *
	/// max, so sync is a phase in radians.
	/// </summary>
	public Vector3 defaultMaxShakeOffset = new Vector3(0.8f, 0.4f, 0.1f);
	public Vector3 defaultShakeSpeed = new Vector3(0.8f, 0.2f, 0.4f);
	public Vector3 defaultShakeSync = new Vector3(0f, 0.25f, 0.6f);
	public Vector2 defaultMaxTiltOffset = new Vector2(0.1f, 0.05f);
	public Vector2 defaultTiltSpeed = new Vector2(0.4f, 0.05f);
	public Vector2 defaultTiltSync = new Vector2(0f, 0.3f);
	/// <summary>
	/// Durations in seconds of the three shake phases; Shake overwrites them.
	/// </summary>
	private float fadeInTime = 2;
	private float shakeTime = 3;
	private float fadeOutTime = 2;
	private Vector3 targetMaxShakeOffset;
	private Vector3 targetShakeSpeed;
	private Vector3 targetShakeSync;
	private Vector2 targetMaxTiltOffset;
	private Vector2 targetTiltSpeed;
	private Vector2 targetTiltSync;
	/// <summary>
	/// Phases run Inactive, FadeIn, Shaking, FadeOut, then back to Inactive.
	/// </summary>
	private enum ShakeState{Inactive, FadeIn, Shaking, FadeOut};
	private ShakeState shakeState = ShakeState.Inactive;
	/// <summary>
	/// Time.time at which the current shake phase began.
	/// </summary>
	private float startShakeTime;
    public float debugFloat1;
    public float debugFloat2;
    public float debugFloat3;
    public float debugFloat4;

	private Transform thisTransform;
	private Transform targetTransform;
	private Transform sprayPlaneTransform;

	/// <summary>
	/// Unit direction from the player to the camera; SetRotation sets it and the orbit rotates it
	/// into currentOffsetDirection.
	/// </summary>
	private Vector3 offsetDirection = new Vector3(0f,0f,-1f);
	
	private CameraState state;
	/// <summary>
	/// Each current value eases toward its Dest twin every frame in TrackPlayer and Floater;
	/// SetTransition sets the Dest values.
	/// </summary>
	private float offsetDistance = 4;
	private float offsetDistanceDest = 4;
	private float offsetZoomDistance = 8;
	private float offsetZoomDistanceDest = 8;
	private float offsetHeight = 2;
	private float offsetHeightDest = 2;
	private float fovMin = 60;
	private float fovMinDest = 60;
	private float fovZoom = 20;
	private float fovZoomDest = 20;

	private Vector3 targetPosition;
    private Vector3 cameraWorkingPosition;
    private Vector3 cameraWorldPosition;

	private Player player;
    private AudioManager audioManager;
	private Wave wave;
    private WaveGenerator waveGenerator;
    private Ocean ocean;

	private Vector3 beachPosition = new Vector3(0,10,0);
    private float debugFloat;

    /// <summary>
    /// SprayCamera accepts a spray only once cameraSprayCooldown seconds have passed since
    /// lastCameraSpray.
    /// </summary>
    private float lastCameraSpray;
    private float cameraSprayCooldown = 1.0f;
    /// <summary>
    /// Smallest height the camera keeps above the sampled sea surface in TrackPlayer.
    /// </summary>
    private float minimumWaterHeight = 1.0f;

	private float currentAmbientSoundInterval;
	private float currentAmbientSoundLength;
	private float currentAmbientSoundTime;

	/// <summary>
	/// Cached so SetUnderwater acts only when the state changes.
	/// </summary>
	private bool isUnderwater;

    /// <summary>
    /// Orbit fields: angle in degrees, rate in degrees per second, and a zoom factor that scales
    /// the follow distance.
    /// </summary>
    private float orbitRate = 1.0f;

    private bool inOrbit;
    private float orbitAngle;
    private Vector3 currentOffsetDirection = new Vector3(0f,0f,-1f);
    private bool orbitLeft = true;
    private float orbitZoom = 1.0f;
    private float orbitZoomRate;

    private TimeManager timeManager;
    /// <summary>
    /// Degrees of the tutorial orbit; it is never reset, so each return to Tutorial carries on from
    /// the last angle.
    /// </summary>
    private float TutorbitAngle;
    private bool tutorialObit;

    private Transform headTransform;
	public Arrow arrow;

	
	void Awake()
	{
		thisTransform = transform;
		
		// Initialise objects
		GameObject gameManager = GameObject.FindWithTag("GameManager");
		// FindWithTag returns null when no object carries the tag, and GetComponent on that null
		// throws, so these tags are required.
		audioManager = (AudioManager)gameManager.GetComponent(typeof(AudioManager));
		timeManager = (TimeManager)gameManager.GetComponent(typeof(TimeManager));

		GameObject ply = GameObject.FindWithTag("Player");
		player = (Player)ply.GetComponent("Player");

		// If the rig hierarchy differs, Find returns null and the positioning below throws.
		targetTransform = ply.transform.Find("AnimationRig/NULL_GlobalCtr/NULL_rig/root");
		headTransform = ply.transform.Find("AnimationRig/NULL_GlobalCtr/NULL_rig/root/spine1/spine2/spine3/spine4/neck/head");

		GameObject wve = GameObject.FindWithTag("Wave");
		wave = (Wave)wve.GetComponent(typeof(Wave));

		GameObject oce = GameObject.FindWithTag("Ocean");
        ocean = (Ocean)oce.GetComponent(typeof(Ocean));

        GameObject wavGen = GameObject.FindWithTag ("WaveGenerator");
        waveGenerator = (WaveGenerator)wavGen.GetComponent (typeof(WaveGenerator));

		// The arrow is looked up by tag only when none was assigned in the inspector.
		if (!arrow) {
			GameObject arrw = GameObject.FindWithTag ("Arrow");
			arrow = (Arrow)arrw.GetComponent (typeof(Arrow));
		}
       
        // Set camera position at beginning
		thisTransform.position = targetTransform.position + offset;
		// Faces along -offset, back toward the root bone, matching SetPosition.
		thisTransform.forward = -offset;

		sprayPlaneTransform = sprayPlane.transform;

		// The first ambient clip waits for a randomly drawn interval after start.
		currentAmbientSoundInterval = Random.Range(minAmbientSoundInterval, maxAmbientSoundInterval);
		currentAmbientSoundLength = Random.Range(minAmbientSoundLength, maxAmbientSoundLength);
		currentAmbientSoundTime = 0;

		// Starting the cooldown here blocks any spray during the first cameraSprayCooldown
		// seconds.
		lastCameraSpray = Time.time;

		if (Mathfx.SlowMachine) {
			enableSpray = false;
		}
	}

	/// <summary>
	/// Empty; the per-frame work runs in LateUpdate.
	/// </summary>
	public void MyUpdate()
	{
	}

	/// <summary>
	/// Sets shakeOffset and tiltOffset for this frame. Every term is sin(sync + speed * Time.time)
	/// * max, rotated by the camera's current rotation, and the fades blend the default sway into
	/// the target shake with both waves sampled at the same time, so neither one jumps. With the
	/// defaults at Time.time 0, x is sin(0) * 0.8 = 0 and y is sin(0.25) * 0.4, about 0.099.
	/// </summary>
	void ProcessShake()
	{
		switch(shakeState)
		{
			case ShakeState.Inactive:
				shakeOffset.x = Mathf.Sin(defaultShakeSync.x + defaultShakeSpeed.x*Time.time)*defaultMaxShakeOffset.x;
				shakeOffset.y = Mathf.Sin(defaultShakeSync.y + defaultShakeSpeed.y*Time.time)*defaultMaxShakeOffset.y;
				shakeOffset.z = Mathf.Sin(defaultShakeSync.z + defaultShakeSpeed.z*Time.time)*defaultMaxShakeOffset.z;
				shakeOffset = thisTransform.rotation*shakeOffset;
				tiltOffset.x = Mathf.Sin(defaultTiltSync.x + defaultTiltSpeed.x*Time.time)*defaultMaxTiltOffset.x;
                tiltOffset.y = Mathf.Sin(defaultTiltSync.y + defaultTiltSpeed.y*Time.time)*defaultMaxTiltOffset.y;
				tiltOffset = thisTransform.rotation*tiltOffset;
				break;
			case ShakeState.FadeIn:
				Vector3 fromShakeOffset = Vector3.zero;
				fromShakeOffset.x = Mathf.Sin(defaultShakeSync.x + defaultShakeSpeed.x*Time.time)*defaultMaxShakeOffset.x;
				fromShakeOffset.y = Mathf.Sin(defaultShakeSync.y + defaultShakeSpeed.y*Time.time)*defaultMaxShakeOffset.y;
				fromShakeOffset.z = Mathf.Sin(defaultShakeSync.z + defaultShakeSpeed.z*Time.time)*defaultMaxShakeOffset.z;
				fromShakeOffset = thisTransform.rotation*fromShakeOffset;
				Vector2 fromTiltOffset = Vector2.zero;
				fromTiltOffset.x = Mathf.Sin(defaultTiltSync.x + defaultTiltSpeed.x*Time.time)*defaultMaxTiltOffset.x;
                fromTiltOffset.y = Mathf.Sin(defaultTiltSync.y + defaultTiltSpeed.y*Time.time)*defaultMaxTiltOffset.y;
				fromTiltOffset = thisTransform.rotation*fromTiltOffset;
				Vector3 toShakeOffset = Vector3.zero;
				toShakeOffset.x = Mathf.Sin(targetShakeSync.x + targetShakeSpeed.x*Time.time)*targetMaxShakeOffset.x;
				toShakeOffset.y = Mathf.Sin(targetShakeSync.y + targetShakeSpeed.y*Time.time)*targetMaxShakeOffset.y;
				toShakeOffset.z = Mathf.Sin(targetShakeSync.z + targetShakeSpeed.z*Time.time)*targetMaxShakeOffset.z;
				toShakeOffset = thisTransform.rotation*toShakeOffset;
				Vector2 toTiltOffset = Vector2.zero;
				toTiltOffset.x = Mathf.Sin(targetTiltSync.x + targetTiltSpeed.x*Time.time)*targetMaxTiltOffset.x;
                toTiltOffset.y = Mathf.Sin(targetTiltSync.y + targetTiltSpeed.y*Time.time)*targetMaxTiltOffset.y;
				toTiltOffset = thisTransform.rotation*toTiltOffset;
				
				// Fraction of the fade in that has elapsed: with fadeInTime 2, one second in gives
				// t = 0.5, halfway between sway and shake.
				float t = (Time.time - startShakeTime)/fadeInTime;
				if(t>=1)
				{
					t = 1;
					shakeState = ShakeState.Shaking;
					// Resetting the start time makes shakeTime count from the end of the fade in,
					// not from the call to Shake.
					startShakeTime = Time.time;
				}
				shakeOffset = Vector3.Lerp(fromShakeOffset,toShakeOffset,t);
				tiltOffset.x = Mathf.Lerp(fromTiltOffset.x,toTiltOffset.x,t);
                tiltOffset.y = Mathf.Lerp(fromTiltOffset.y, toTiltOffset.y, t);
				break;
			case ShakeState.Shaking:
				shakeOffset.x = Mathf.Sin(targetShakeSync.x + targetShakeSpeed.x*Time.time)*targetMaxShakeOffset.x;
				shakeOffset.y = Mathf.Sin(targetShakeSync.y + targetShakeSpeed.y*Time.time)*targetMaxShakeOffset.y;
				shakeOffset.z = Mathf.Sin(targetShakeSync.z + targetShakeSpeed.z*Time.time)*targetMaxShakeOffset.z;
				shakeOffset = thisTransform.rotation*shakeOffset;
				tiltOffset.x = Mathf.Sin(targetTiltSync.x + targetTiltSpeed.x*Time.time)*targetMaxTiltOffset.x;
                tiltOffset.y = Mathf.Sin(targetTiltSync.y + targetTiltSpeed.y*Time.time)*targetMaxTiltOffset.y;
				tiltOffset = thisTransform.rotation*tiltOffset;
				
				// The full shake holds for shakeTime seconds and then starts to fade out.
				if(Time.time - startShakeTime>shakeTime)
				{
					shakeState = ShakeState.FadeOut;
					startShakeTime = Time.time;
				}
				break;
			case ShakeState.FadeOut:
				Vector3 toShakeOffset2 = Vector3.zero;
				toShakeOffset2.x = Mathf.Sin(defaultShakeSync.x + defaultShakeSpeed.x*Time.time)*defaultMaxShakeOffset.x;
				toShakeOffset2.y = Mathf.Sin(defaultShakeSync.y + defaultShakeSpeed.y*Time.time)*defaultMaxShakeOffset.y;
				toShakeOffset2.z = Mathf.Sin(defaultShakeSync.z + defaultShakeSpeed.z*Time.time)*defaultMaxShakeOffset.z;
				toShakeOffset2 = thisTransform.rotation*toShakeOffset2;
				Vector2 toTiltOffset2 = Vector2.zero;
				toTiltOffset2.x = Mathf.Sin(defaultTiltSync.x + defaultTiltSpeed.x*Time.time)*defaultMaxTiltOffset.x;
                toTiltOffset2.y = Mathf.Sin(defaultTiltSync.y + defaultTiltSpeed.y*Time.time)*defaultMaxTiltOffset.y;
				toTiltOffset2 = thisTransform.rotation*toTiltOffset2;
				Vector3 fromShakeOffset2 = Vector3.zero;
				fromShakeOffset2.x = Mathf.Sin(targetShakeSync.x + targetShakeSpeed.x*Time.time)*targetMaxShakeOffset.x;
				fromShakeOffset2.y = Mathf.Sin(targetShakeSync.y + targetShakeSpeed.y*Time.time)*targetMaxShakeOffset.y;
				fromShakeOffset2.z = Mathf.Sin(targetShakeSync.z + targetShakeSpeed.z*Time.time)*targetMaxShakeOffset.z;
				fromShakeOffset2 = thisTransform.rotation*fromShakeOffset2;
				Vector2 fromTiltOffset2 = Vector2.zero;
				fromTiltOffset2.x = Mathf.Sin(targetTiltSync.x + targetTiltSpeed.x*Time.time)*targetMaxTiltOffset.x;
                fromTiltOffset2.y = Mathf.Sin(targetTiltSync.y + targetTiltSpeed.y*Time.time)*targetMaxTiltOffset.y;
				fromTiltOffset2 = thisTransform.rotation*fromTiltOffset2;
				
				// Same blend as the fade in but reversed, going from the target shake back to the
				// default sway over fadeOutTime.
				float t2 = (Time.time - startShakeTime)/fadeOutTime;
				if(t2>=1)
				{
					t2 = 1;
					// startShakeTime is left alone because the Inactive state does not read it.
					shakeState = ShakeState.Inactive;
				}
				shakeOffset = Vector3.Lerp(fromShakeOffset2,toShakeOffset2,t2);
				tiltOffset.x = Mathf.Lerp(fromTiltOffset2.x,toTiltOffset2.x,t2);
                tiltOffset.y = Mathf.Lerp(fromTiltOffset2.y, toTiltOffset2.y, t2);
				break;
		}
	}

	/// <summary>
	/// Starts a new shake at FadeIn. The fade begins from the default sway whatever phase was
	/// active, and the three durations stay in place for later shakes.
	/// </summary>
	public void Shake(Vector3 maxShakeOffset, Vector3 shakeSpeed, Vector3 shakeSync, Vector2 maxTiltOffset, Vector2 tiltSpeed, Vector2 tiltSync, float fadeInTime, float shakeTime, float fadeOutTime)
	{
		targetMaxShakeOffset = maxShakeOffset;
		targetShakeSpeed = shakeSpeed;
		targetShakeSync = shakeSync;
		targetMaxTiltOffset = maxTiltOffset;
		targetTiltSpeed = tiltSpeed;
		targetTiltSync = tiltSync;

        this.fadeInTime = fadeInTime;
        this.shakeTime = shakeTime;
        this.fadeOutTime = fadeOutTime;

		startShakeTime = Time.time;
		shakeState = ShakeState.FadeIn;
	}

	// Update is called once per frame
	void LateUpdate () {

        // Orbit: the angle moves orbitRate degrees per second. Zoom grows during the first quarter
        // turn, holds, and shrinks during the last quarter. For SetOrbit(4, true, 2) the rate is
        // 90 degrees per second and the zoom rate 1 per second, so zoom goes 1 to 2 in the first
        // second and back over the last.
        if (inOrbit)
        {
            // Rotate direction around player target
			if (orbitLeft)
			{
				orbitAngle += orbitRate*Time.deltaTime;
				if (orbitAngle >= 360)
				{
					// Ending at exactly 360, the same heading as 0, lands the camera back on
					// offsetDirection, and zoom is snapped to 1 to drop any leftover drift.
					inOrbit = false;
					orbitAngle = 360;
					orbitZoom = 1;
				}
				else if (orbitAngle >= 270)
				{
					orbitZoom -= orbitZoomRate*Time.deltaTime;
				}
				else if (orbitAngle <= 90)
				{
					orbitZoom += orbitZoomRate*Time.deltaTime;
				}
			}
			else
			{
				orbitAngle -= orbitRate*Time.deltaTime;
				if (orbitAngle <= -360)
				{
					inOrbit = false;
					orbitAngle = -360;
					orbitZoom = 1;
				}
				else if (orbitAngle <= -270)
				{
					orbitZoom -= orbitZoomRate*Time.deltaTime;
				}
				else if (orbitAngle >= -90)
				{
					orbitZoom += orbitZoomRate*Time.deltaTime;
				}
			}

            Quaternion q = Quaternion.Euler(0, orbitAngle, 0);
			// Runs only while orbiting, including the frame that ends the orbit, so changes made
			// by SetRotation reach the camera only through this line.
			currentOffsetDirection = q * offsetDirection;
		}

        switch (state)
        {
            case CameraState.TrackPlayer:
			
			ProcessShake();
			
			// Lerp with deltaTime as its fraction closes about deltaTime of the remaining gap each
			// frame, an exponential ease toward the Dest values.
			offsetHeight = Mathf.Lerp(offsetHeight, offsetHeightDest, Time.deltaTime);
			offsetDistance = Mathf.Lerp(offsetDistance, offsetDistanceDest, Time.deltaTime);
			offsetZoomDistance = Mathf.Lerp(offsetZoomDistance, offsetZoomDistanceDest, Time.deltaTime);
			fovMin = Mathf.Lerp(fovMin, fovMinDest, Time.deltaTime);
			fovZoom = Mathf.Lerp(fovZoom, fovZoomDest, Time.deltaTime);

			// Player speed as a fraction of the board's top speed, clamped to 0 through 1.
			float normVelocity = Mathf.Clamp01(player.velocity.magnitude/player.board.maxSpeed);
			// With fovMin 60, fovZoom 20 and half of top speed, the field of view is 60 + 20 * 0.5
			// = 70.
			Camera.main.fieldOfView = fovMin + fovZoom*normVelocity;

			// With offsetDistance 4, offsetZoomDistance 8, normVelocity 0.5 and orbitZoom 1, the
			// camera sits (4 + 4) * 1 = 8 units along currentOffsetDirection.
			float distance = (offsetDistance + normVelocity*offsetZoomDistance) * orbitZoom;
			cameraWorkingPosition = player.workingPosition + currentOffsetDirection*distance;

			// The plain ocean offset serves both as the default target and as the surface for the
			// underwater test below.
			Vector3 oceanPosition = waveGenerator.CalculateOffset(cameraWorkingPosition);

			// Update own position
			if (wave.state >= WaveState.Breaking)
			{
				// Once the wave state reaches Breaking or any later member in enum order, the
				// Gerstner offset is used as the target instead.
				targetPosition = waveGenerator.CalculateGerstnerOffset(cameraWorkingPosition);
			}
			else
			{
				targetPosition = oceanPosition;
			}

			// Height follows the player plus offsetHeight scaled by speed plus the shake, so at
			// rest the camera sits level with the player.
			float rawY = (player.transform.position.y+offsetHeight*normVelocity+shakeOffset.y);
			// The water floor applies only while offsetHeight is positive; with zero or negative
			// height the camera can sink below the surface.
			if (offsetHeight>0 && rawY < targetPosition.y + minimumWaterHeight)
			{
				rawY = targetPosition.y + minimumWaterHeight;
			}
			// The underwater test uses the plain ocean height even when the Gerstner target was
			// chosen.
			if (rawY > oceanPosition.y)
			{
				SetUnderwater(false);
			}
			else
			{
				SetUnderwater(true);
			}

			// Horizontal position comes from the sampled sea point and height from rawY.
			targetPosition.y = rawY;
			
			// Set position
			thisTransform.position = Vector3.Lerp(thisTransform.position, targetPosition, Time.deltaTime*lerpSpeed);

			// Set look at
			Vector3 up = new Vector3(tiltOffset.x,0,tiltOffset.y);
			up.y = 1;
			up.Normalize();

			// This state aims at the root bone without adding shakeOffset, unlike Beach, Tutorial
			// and Floater.
			thisTransform.LookAt(targetTransform.position, up);

                break;

            // Nothing is updated, so the camera stays where the last state left it.
            case CameraState.OnWave:
                break;

            case CameraState.InTube:

                // Runs only to keep the shake phases advancing; this state applies no shake to the
                // camera.
                ProcessShake();

				normVelocity = Mathf.Clamp01(player.velocity.magnitude/player.board.maxSpeed);
				Camera.main.fieldOfView = fovMin + fovZoom*normVelocity;

                // The sign of dist comes from SetTransition, which picks the side of the target
                // the camera sits on along world x.
                float dist = offsetDistance + normVelocity*offsetZoomDistance;
                targetPosition.x = targetTransform.position.x + dist;
                // Height is a quarter of the wave's GetRadius at the camera's x, and z is pinned
                // to the wave object's z.
                targetPosition.y = wave.GetRadius(targetPosition.x) * 0.25f;
				targetPosition.z = wave.transform.position.z;

                thisTransform.position = Vector3.Lerp(thisTransform.position, targetPosition, Time.deltaTime * lerpSpeed);

                // With a negative distance the camera sits on the -x side, so it faces +x toward
                // the target, and the reverse otherwise.
                if (offsetDistance < 0)
                    thisTransform.forward = new Vector3(1, 0, 0);
                else
                    thisTransform.forward = new Vector3(-1, 0, 0);

                break;

            case CameraState.Beach:

                // Reads last frame's targetPosition. It hands over to Tutorial once within 5
                // units, or when Time.timeScale is under 0.1, where a deltaTime-driven Lerp would
                // barely move.
                if (Vector3.Distance(thisTransform.position, targetPosition) < 5 || Time.timeScale < 0.1f)
                {
                    state = CameraState.Tutorial;
                }

			ProcessShake();
                // Set position
			targetPosition = beachPosition + shakeOffset;
                thisTransform.position = Vector3.Lerp(thisTransform.position, targetPosition, Time.deltaTime * lerpSpeed);
			
			up = new Vector3(tiltOffset.x,0,tiltOffset.y);
			up.y = 1;
			up.Normalize();
                // Look at player
			thisTransform.LookAt(targetTransform.position + shakeOffset, up);
                break;

            case CameraState.Tutorial:
			
			ProcessShake();
			
                // Advances 20 degrees per unit of timeManager.realDeltaTime instead of
                // Time.deltaTime, so one full turn takes 18 units.
                TutorbitAngle += 20f * timeManager.realDeltaTime;
                // Camera offset of 2 up and 6 along +z, spun around the y axis by the tutorial
                // angle.
                Vector3 tutorialOffsetDirection = new Vector3(0, 2, 6);
                Quaternion q2 = Quaternion.Euler(0, TutorbitAngle, 0);
			Vector3 cameraOrbitOffset = q2 * tutorialOffsetDirection;
			targetPosition = targetTransform.position + shakeOffset + cameraOrbitOffset;
                thisTransform.position = Vector3.Lerp(thisTransform.position, targetPosition, timeManager.realDeltaTime * lerpSpeed);
			
			up = new Vector3(tiltOffset.x,0,tiltOffset.y);
			up.y = 1;
			up.Normalize();
                // Look at player
			thisTransform.LookAt(targetTransform.position + shakeOffset, up);
                break;
            
            // No smoothing, shake or field of view change; the camera snaps to the head bone each
            // frame.
            case CameraState.FirstPerson:			
                thisTransform.position = headTransform.position;
                thisTransform.forward = player.transform.forward;
                break;

            case CameraState.ThirdPerson:
                // Five units behind along the player's forward, plus a fixed 2 on world z.
                thisTransform.position = headTransform.position - (player.transform.forward * 5) + new Vector3(0, 0, 2);
                thisTransform.forward = player.transform.forward;
                break;

            // Like TrackPlayer but follows the root bone. It adds offsetHeight unscaled, adds the
            // shake to the whole position, and has no water floor, underwater test or orbit zoom.
            case CameraState.Floater:
			
			ProcessShake();
			
			offsetHeight = Mathf.Lerp(offsetHeight, offsetHeightDest, Time.deltaTime);
			offsetDistance = Mathf.Lerp(offsetDistance, offsetDistanceDest, Time.deltaTime);
			offsetZoomDistance = Mathf.Lerp(offsetZoomDistance, offsetZoomDistanceDest, Time.deltaTime);
			fovMin = Mathf.Lerp(fovMin, fovMinDest, Time.deltaTime);
			fovZoom = Mathf.Lerp(fovZoom, fovZoomDest, Time.deltaTime);

			normVelocity = Mathf.Clamp01(player.velocity.magnitude/player.board.maxSpeed);
			Camera.main.fieldOfView = fovMin + fovZoom*normVelocity;

			distance = offsetDistance + normVelocity*offsetZoomDistance;
			targetPosition = targetTransform.position + currentOffsetDirection*distance;
			targetPosition.y += offsetHeight;
			
			targetPosition += shakeOffset;

			// Set position
			thisTransform.position = Vector3.Lerp(thisTransform.position, targetPosition, Time.deltaTime*lerpSpeed);

			// Set look at
			up = new Vector3(tiltOffset.x,0,tiltOffset.y);
			up.y = 1;
			up.Normalize();

			thisTransform.LookAt(targetTransform.position + shakeOffset,up);
                break;

            default:
                break;
        }
		// Runs in every state, including OnWave.
		RandomiseAmbientSounds();

		// Called after the camera has been placed for this frame.
		arrow.MyUpdate ();
    }
	
	/// <summary>
	/// Switches state and sets the Dest values that TrackPlayer and Floater ease toward. The field
	/// of view Dest values are never snapped.
	/// </summary>
	public void SetTransition(CameraState targetState, float targetLerpSpeed, float distance, float zoomDistance, float fov, float zoomFov, float height)
    {
		// Sort out in tube distance when coming out
		if (state == CameraState.InTube)
		{
			offsetDistance = distance;
			offsetZoomDistance = zoomDistance;
		}

        state = targetState;
		lerpSpeed = targetLerpSpeed;
		fovMinDest = fov;
		fovZoomDest = zoomFov;
		offsetHeightDest = height;
        offsetDistanceDest = distance;
        offsetZoomDistanceDest = zoomDistance;

        // Entering the tube with the player at a greater x than the wave negates the distances,
        // which puts the camera on the -x side. The values are snapped because InTube does not
        // ease them.
        if (targetState == CameraState.InTube) {
            if(player.workingPosition.x > wave.transform.position.x) {
                offsetDistanceDest = -distance;
                offsetZoomDistanceDest = -zoomDistance;
            }
			offsetDistance = offsetDistanceDest;
            offsetZoomDistance = offsetZoomDistanceDest;
        }
    }

    /// <summary>
    /// The Beach state then switches itself to Tutorial once close enough.
    /// </summary>
    public void SetBeachCamera(Vector3 beachPos, float targetLerpSpeed)
    {
        state = CameraState.Beach;
        beachPosition = beachPos;
		lerpSpeed = targetLerpSpeed;
    }

    public void SprayCamera(int numParticles)
    {
		// Requests inside the cooldown are dropped, not queued: after a spray at 10.0, with a
		// cooldown of 1, the next is accepted only once Time.time exceeds 11.0.
		if (enableSpray && lastCameraSpray + cameraSprayCooldown < Time.time)
		{
			spray.Emit(numParticles);
			lastCameraSpray = Time.time;
		}
    }

    public void SetPosition(Vector3 targetPos)
    {
        // Same placement as in Awake, but relative to the given point.
        transform.position = targetPos + offset;
        transform.forward = -offset;
    }

    /// <summary>
    /// Restarts the wind with a new clip. The volume is scaled by globalVolume, and from the next
    /// frame RandomiseAmbientSounds clamps it to the wind range.
    /// </summary>
    public void PlayWindSound(AudioClip clip, float volume)
    {
        windSound.Stop();
        windSound.clip = clip;
		windSound.volume = volume*audioManager.globalVolume;
        windSound.Play();
    }

	/// <summary>
	/// Both rumble sources start equal; the random drift then pushes them apart.
	/// </summary>
	public void SetSeaRumbleVolume(float volume)
	{
		seaRumble1.volume = volume*audioManager.globalVolume;
		seaRumble2.volume = volume*audioManager.globalVolume;
	}

	// Make make sounds slightly random
	private void RandomiseAmbientSounds()
	{
		// Randomise sea rumble
        float seaRumbleChange = Random.Range(-maxSeaRumbleChange, maxSeaRumbleChange);
        seaRumble1.volume += seaRumbleChange*audioManager.globalVolume;
        seaRumble2.volume -= seaRumbleChange*audioManager.globalVolume;
        if (seaRumble1.volume > maxSeaRumbleVolume*audioManager.globalVolume)
        {
            seaRumble1.volume = maxSeaRumbleVolume*audioManager.globalVolume;
        }
        if (seaRumble1.volume < minSeaRumbleVolume*audioManager.globalVolume)
        {
            seaRumble1.volume = minSeaRumbleVolume*audioManager.globalVolume;

        }
        if (seaRumble2.volume > maxSeaRumbleVolume*audioManager.globalVolume)
        {
            seaRumble2.volume = maxSeaRumbleVolume*audioManager.globalVolume;
        }
        if (seaRumble2.volume < minSeaRumbleVolume*audioManager.globalVolume)
        {
            seaRumble2.volume = minSeaRumbleVolume*audioManager.globalVolume;
        }

        // Randomise Wind Volume
        float windVolumeChange = Random.Range(-maxWindVolumeChange, maxWindVolumeChange);
        // A random walk clamped to the wind range scaled by globalVolume.
        windSound.volume += windVolumeChange*audioManager.globalVolume;
        if (windSound.volume > maxWindVolume*audioManager.globalVolume)
        {
            windSound.volume = maxWindVolume*audioManager.globalVolume;
        }
        if (windSound.volume < minWindVolume*audioManager.globalVolume)
        {
            windSound.volume = minWindVolume*audioManager.globalVolume;
        }

        // Randomise Wind Pitch
        float windPitchChange = Random.Range(-maxWindPitchChange, maxWindPitchChange);
        // Pitch walks the same way but scales with globalPitch instead of volume.
        windSound.pitch += windPitchChange*audioManager.globalPitch;
        if (windSound.pitch > maxWindPitch*audioManager.globalPitch)
        {
            windSound.pitch = maxWindPitch*audioManager.globalPitch;
        }
        if (windSound.pitch < minWindPitch*audioManager.globalPitch)
        {
            windSound.pitch = minWindPitch*audioManager.globalPitch;
        }	
		
        // Play random ambient sounds
        currentAmbientSoundTime += Time.deltaTime;
        if (ambientSound.isPlaying)
        {
            if (currentAmbientSoundTime > currentAmbientSoundLength)
            {
                ambientSound.Stop();
                currentAmbientSoundTime = 0;
                currentAmbientSoundInterval = Random.Range(minAmbientSoundInterval, maxAmbientSoundInterval);
            }
        }
        else
        {
            if (currentAmbientSoundTime > currentAmbientSoundInterval)
            {
                // The integer Random.Range excludes its upper bound, so every clip can be chosen.
                // ambientSounds needs at least one clip here, because indexing an empty array
                // throws.
                int c = Random.Range(0, ambientSounds.Length);
                ambientSound.clip = ambientSounds[c];
                ambientSound.Play();
                currentAmbientSoundTime = 0;
                currentAmbientSoundLength = Random.Range(minAmbientSoundLength, maxAmbientSoundLength);
            }
        }
	}

	public void SetRotation(Quaternion rotation)
	{
		// The camera sits behind whatever direction the rotation faces. LateUpdate reads this only
		// while an orbit is running.
		offsetDirection = rotation*-Vector3.forward;
	}

	public void InitialiseMaterials()
	{
		// High render queue values push the spray and the spray plane to draw after lower queues.
		spray.renderer.material.renderQueue = 50000;
		MeshRenderer sprayPlaneMesh = (MeshRenderer)sprayPlane.GetComponent(typeof(MeshRenderer));
		sprayPlaneMesh.material.renderQueue = 1000000;
		underwaterColour *= 0.6f;
		underwaterColour.a = 0.6f;
		sprayPlaneMesh.material.color = underwaterColour;
		RenderSettings.fogColor = underwaterColour;
		// Fog takes the darkened underwater colour.
		RenderSettings.fogDensity = 0.2f;
	}

	public void SetUnderwater(bool underwater)
	{
		// Returning early keeps the pitch, plane and mesh changes to real transitions instead of
		// repeating them every frame.
		if (isUnderwater == underwater)
		{
			return;
		}
		isUnderwater = underwater;
		if (underwater)
		{
            audioManager.SetPitch(0.25f);
			// Flips the spray plane half a turn about y while underwater, and back to no rotation
			// above water.
			sprayPlaneTransform.localRotation = Quaternion.Euler(0,180,0);
			ocean.SetUnderwaterMesh(true);
		}
		else
		{
            audioManager.SetPitch(1.0f);
			sprayPlaneTransform.localRotation = Quaternion.Euler(0,0,0);
			ocean.SetUnderwaterMesh(false);
		}
	}
	
	/// <summary>
	/// Ignored while an orbit runs. The rate gives one full turn in orbitTime seconds, and the zoom
	/// rate reaches the requested zoom after a quarter of orbitTime: 4 * (zoom - 1) / orbitTime.
	/// </summary>
	public void SetOrbit(float orbitTime, bool orbitLeft, float zoom)
    {
        if (!inOrbit)
        {
                inOrbit = true;
                orbitAngle = 0;
                orbitRate = 360 / orbitTime;
                this.orbitLeft = orbitLeft;
				orbitZoom = 1;
				orbitZoomRate = 4*(zoom-orbitZoom) / orbitTime;
        }
    }

	public void SetBackgroundSound()
	{
		PlayWindSound (windBackground, 0.1f);
		SetSeaRumbleVolume (0.1f);
	}

	public void SetSurfingSound()
	{
		// Wind and rumble scale with wave height; a height of 4 gives 0.1 here and 0.4 in the tube
		// sound, four times as much.
		PlayWindSound (windSurfing, 0.025f*wave.waveHeight);
		SetSeaRumbleVolume (0.025f*wave.waveHeight);
	}

	public void SetTubeSound()
	{
		PlayWindSound (windTube, 0.1f*wave.waveHeight);
		SetSeaRumbleVolume (0.1f*wave.waveHeight);
	}
}
