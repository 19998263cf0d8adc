/*
 * Drives a surfer character through a table of state objects keyed by EPlayerState. Awake resolves
 * scene references by tag, scales board audio by the saved effects volume, registers one state
 * object per enum value and initialises the carve manager. Initialise then places the player along
 * beachNormal, initialises every state and enters the shore or boat state, so it must run before
 * MyUpdate. Each MyUpdate lets the current state update and then switches to the target it names.
 * States share workingPosition, workingRotation and velocity, which LimitPlayerPosition and
 * LimitWorkingRotation keep inside the play area and the degree range.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour
{
    #region Public Variables

	public PlayerAnimation playerAnimation;
    public Wake wake;
    public ParticleEmitter splash;
    public Wave wave;
	public WaveGenerator waveGenerator;
	public Board board;
	public GameCamera gameCamera;
	public AudioSource audioBoardSwish1;
	public AudioSource audioBoardCut;
	public AudioSource audioBoardWave;

	public float landThreshold = 0.78f;
	public float lieTimeThreshold = 1f;
	public const float MAX_WAVE_ALIGN_DEPTH = 20f;

	public float particleSpawnRate = 100;

	public Vector3 spawnPoint;
	public float spawnRotation;
	public float endSurfTime;

	private Transform thisTransform;

	public Vector3 workingPosition;

	//Player's main direction - horizinal plane
	public float workingRotation;

	public Vector3 velocity = Vector3.zero;
	/// <summary>
	/// Overwritten by Initialise and by SwitchPlayerState; it always names the key of currentState
	/// once Initialise has run.
	/// </summary>
	private EPlayerState state = EPlayerState.E_PS_ON_BOAT;

	//beach direction - parameter
	public Vector3 beachNormal;

	//direction parallel to the beach
	private Vector3 beachTangent;

	//max player's distance from the beach
	private float maxBeachDistance;

	/// <summary>
	/// Used both as the spawn offset from the origin and as the lower bound in LimitPlayerPosition.
	/// </summary>
	private float minBeachDistance = 4;

	//player is stanging this far from the origin. player is moving towards the beach to take off.
	private float beachWidth;

	public float grip = 1;

	public bool beachStart = true;

	public OceanPlane oceanPlane;

	public float volumeMax;

    #endregion

	private PlayerState currentState;

	/// <summary>
	/// Filled once in Awake; SwitchPlayerState refuses any key not stored here.
	/// </summary>
	private Hashtable playerStates = new Hashtable();

	public bool bigCheer = false;

	public Vector3 tubeVelocity = new Vector3();

	public float dropMultiplier = 1;

	public CarveManager carveManager;

	void Awake()
    {
		thisTransform = transform;

		if(!gameCamera)
        {
			// If no object carries the tag, FindWithTag returns null and the GetComponent call
			// throws, so the tagged objects must exist in the scene.
			GameObject mainCamera =  GameObject.FindWithTag("MainCamera");
			gameCamera = mainCamera.GetComponent(typeof(GameCamera)) as GameCamera;
		}

		if(!wave)
        {
			GameObject waveGO =  GameObject.FindWithTag("Wave");
			wave = waveGO.GetComponent(typeof(Wave)) as Wave;
		}

		if(!waveGenerator)
        {
			GameObject waveGeneratorGO =  GameObject.FindWithTag("WaveGenerator");
			waveGenerator = waveGeneratorGO.GetComponent(typeof(WaveGenerator)) as WaveGenerator;
		}

		// The setting is an integer percent with a default of 100, so 50 gives 0.5; each clip's
		// authored volume is multiplied once here.
		volumeMax = (float)PlayerPrefs.GetInt("Effects",100) / 100;

		audioBoardSwish1.volume *= volumeMax;
		audioBoardCut.volume *= volumeMax;
		audioBoardWave.volume *= volumeMax;

		// One state object per enum value; MyUpdate and SwitchPlayerState only ever look states up
		// from this table.
		OnShoreState onShoreState = new OnShoreState();
		playerStates[EPlayerState.E_PS_ON_SHORE] = onShoreState;
		OnBoatState onBoatState = new OnBoatState();
		playerStates[EPlayerState.E_PS_ON_BOAT] = onBoatState;
		EnterWaterState enterWaterState = new EnterWaterState();
		playerStates[EPlayerState.E_PS_ENTER_WATER] = enterWaterState;
		BoatToWaterState boatToWaterState = new BoatToWaterState();
		playerStates[EPlayerState.E_PS_BOAT_TO_WATER] = boatToWaterState;
		PaddleState paddleState = new PaddleState();
		playerStates[EPlayerState.E_PS_PADDLE] = paddleState;
		InWaterState inWaterState = new InWaterState();
		playerStates[EPlayerState.E_PS_IN_WATER] = inWaterState;
		MountBoardState mountBoardState = new MountBoardState();
		playerStates[EPlayerState.E_PS_MOUNT_BOARD] = mountBoardState;
		SitState sitState = new SitState();
		playerStates[EPlayerState.E_PS_SIT] = sitState;
		SitTurnState sitTurnState = new SitTurnState();
		playerStates[EPlayerState.E_PS_SIT_TURN] = sitTurnState;
		SitToLieState sitToLieState = new SitToLieState();
		playerStates[EPlayerState.E_PS_SIT_TO_LIE] = sitToLieState;
		DiveState diveState = new DiveState();
		playerStates[EPlayerState.E_PS_DIVE] = diveState;
		StandingState standingState = new StandingState();
		playerStates[EPlayerState.E_PS_STANDING] = standingState;
		SurfingState surfingState = new SurfingState();
		playerStates[EPlayerState.E_PS_SURFING] = surfingState;
		EnterTubeState enterTubeState = new EnterTubeState();
		playerStates[EPlayerState.E_PS_ENTER_TUBE] = enterTubeState;
		InTubeState inTubeState = new InTubeState();
		playerStates[EPlayerState.E_PS_IN_TUBE] = inTubeState;
		SurfingInTubeState surfingInTubeState = new SurfingInTubeState();
		playerStates[EPlayerState.E_PS_SURFING_IN_TUBE] = surfingInTubeState;
		SurfingOnTubeState surfingOnTubeState = new SurfingOnTubeState();
		playerStates[EPlayerState.E_PS_SURFING_ON_TUBE] = surfingOnTubeState;
		DropState dropState = new DropState();
		playerStates[EPlayerState.E_PS_DROP] = dropState;
		EndSurfingState endSurfingState = new EndSurfingState();
		playerStates[EPlayerState.E_PS_END_SURFING] = endSurfingState;
		LieDownState lieDownState = new LieDownState();
		playerStates[EPlayerState.E_PS_LIE_DOWN] = lieDownState;
		FallingState fallingState = new FallingState();
		playerStates[EPlayerState.E_PS_FALLING] = fallingState;
		OverTheFallsState overTheFallsState = new OverTheFallsState();
		playerStates[EPlayerState.E_PS_OVER_THE_FALLS] = overTheFallsState;
		SplashDownState splashDownState = new SplashDownState();
		playerStates[EPlayerState.E_PS_SPLASH_DOWN] = splashDownState;
		ResurfaceState resurfaceState = new ResurfaceState();
		playerStates[EPlayerState.E_PS_RESURFACE] = resurfaceState;
		FloaterState floaterState = new FloaterState();
		playerStates[EPlayerState.E_PS_FLOATER] = floaterState;
		AerialState aerialState = new AerialState();
		playerStates[EPlayerState.E_PS_AERIAL] = aerialState;
		SnapbackState snapbackState = new SnapbackState();
		playerStates[EPlayerState.E_PS_SNAPBACK] = snapbackState;
		FloaterTrickState floaterTrickState = new FloaterTrickState();
		playerStates[EPlayerState.E_PS_FLOATER_TRICK] = floaterTrickState;
		TrickState trickState = new TrickState();
		playerStates[EPlayerState.E_PS_TRICK] = trickState;

		dropMultiplier = 1;

		// Unlike the camera, wave and generator, carveManager is not looked up by tag and must be
		// assigned beforehand.
		carveManager.Initialise();
    }

    public void Initialise()
    {
		playerAnimation.InitialiseCharacter(false);

		// Read from waveGenerator, so Awake must have resolved it first.
		maxBeachDistance = waveGenerator.waveSteepenBeachDistance;
		beachWidth = waveGenerator.beachWidth;

		// With beachNormal (0,0,1) the player starts at (0,0,4); beachNormal comes from
		// SetRotation or the inspector.
		thisTransform.position = Vector3.zero + beachNormal*minBeachDistance;
		spawnPoint = thisTransform.position;
		workingPosition = thisTransform.position;
		workingRotation = spawnRotation;

		gameCamera.SetPosition(thisTransform.position);

		// Every state is initialised, in the table's own order, before any state is entered.
		IDictionaryEnumerator enumerator = playerStates.GetEnumerator();
		while (enumerator.MoveNext())
		{
			((PlayerState)enumerator.Value).Initialise(); 
		}

		if(beachStart)
		{
			state = EPlayerState.E_PS_ON_SHORE;
		}
		else
		{
			if(Debug.isDebugBuild) Debug.Log("BOAT START!");
			state = EPlayerState.E_PS_ON_BOAT;
		}

		// Until this runs currentState is null, so calling MyUpdate before Initialise would throw.
		currentState = (PlayerState)playerStates[state];
		currentState.OnEnter();
    }

    public Vector3 GetWorkingPosition()
    {
        return workingPosition;
    }

	public void MyUpdate()
	{
		//Updating only for positive time scale
		if(Time.timeScale > 0)
		{
			// Update runs before CheckTransitions, so a newly chosen state first updates on the
			// next call.
			currentState.Update();
			if(currentState.CheckTransitions())
			{
				// The returned bool is ignored; an unregistered target leaves the current state
				// running.
				SwitchPlayerState(currentState.targetState);
			}
		}
	}

	public EPlayerState GetState()
	{
		return state;
	}
	public void ApplyForce(Vector3 force)
	{
		// Scaled by frame time so force acts as an acceleration: (0,0,10) at a delta of 0.02 adds
		// 0.2 to velocity.z.
		velocity += force*Time.deltaTime;
	}

	public void SetBoard(Board board)
	{
		//Only if not in Editor - so that we can test anims etc
		if(!Application.isEditor)
		{
			// In the editor the board already assigned is kept, yet the animation is still given
			// this.board.
			this.board = board;
		}
		playerAnimation.SetBoard(this.board);
	}

	public void PlayBoardSwish1()
	{
		audioBoardSwish1.Play();
	}

	/// <summary>
	/// Test surf transition: the player is on the wave and slower than half the wave's speed.
	/// </summary>
	/// <returns><c>true</c>, if surf transition is true, <c>false</c> otherwise.</returns>
	public bool TestSurfTransition()
	{
		// For a wave moving at z 6, the player must be on it and below z 3.
		return wave.TestOn(thisTransform.position) && velocity.z < wave.velocity.z*0.5f;
	}

	/// <summary>
	/// Test if player is facing beach direction
	/// </summary>
	/// <returns><c>true</c>, if facing beach was tested, <c>false</c> otherwise.</returns>
	public bool TestFacingBeach()
	{
		// A negative dot product means forward points against beachNormal; side-on (dot 0) counts
		// as not facing.
		if(Vector3.Dot(beachNormal, thisTransform.forward) < 0.0f)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns distance of player's position projected onto beachNormal.
	/// </summary>
	/// <returns>The beach distance.</returns>
	public float GetBeachDistance()
	{
		// Height is ignored: position (3,5,4) with normal (0,0,1) gives 4.
		return workingPosition.x*beachNormal.x + workingPosition.z*beachNormal.z;
	}

	public void SetRotation(Quaternion rotation)
	{
		thisTransform.rotation = rotation;
		// Yaw in degrees; the forward and right axes become the beach axes that Initialise and
		// LimitPlayerPosition read.
		spawnRotation = rotation.eulerAngles.y;
		beachNormal = rotation*Vector3.forward;
		beachTangent = rotation*Vector3.right;
	}

	public void LimitPlayerPosition()
	{
		//Forward/back direction
		float beachDistance = GetBeachDistance();
		// The player is pushed back onto the bound and loses one unit of velocity along the normal
		// each frame it is outside: with a maximum of 30 and distance 32 it moves back 2.
		if(beachDistance > maxBeachDistance)
		{
			workingPosition -= (beachDistance - maxBeachDistance)*beachNormal;
			velocity -= beachNormal;
		}
		else if(beachDistance < minBeachDistance)
		{
			// Mirrors the upper clamp, pushing outward to minBeachDistance and adding to velocity
			// along the normal.
			workingPosition += (minBeachDistance - beachDistance)*beachNormal;
			velocity += beachNormal;
		}

		//Left/Right direction
		beachDistance = workingPosition.x*beachTangent.x + workingPosition.z*beachTangent.z;
		// The sideways range is ±beachWidth around the origin: with width 10, distance -12 moves
		// the player +2 along the tangent.
		if(beachDistance > beachWidth)
		{
			workingPosition -= (beachDistance-beachWidth)*beachTangent;
			velocity -= beachTangent;
		}
		else if(beachDistance < -beachWidth)
		{
			workingPosition += (-beachWidth-beachDistance)*beachTangent;
			velocity += beachTangent;
		}
	}

	/// <summary>
	/// recalculate player's working rotation so that it stays in range and represents angle
	/// </summary>
	public void LimitWorkingRotation()
	{
		// Whole turns are removed: 725 becomes 5 and -30 becomes 330; exactly 360 stays 360
		// because the test is strict.
		if(!float.IsNaN(workingRotation))
		{
			while(workingRotation > 360)
			{
				workingRotation -= 360;
			}
			
			while(workingRotation < 0)
			{
				workingRotation += 360;
			}
		}
		else
		{
			if(Debug.isDebugBuild)
			{
				Debug.Log("Nan Value encountered!!! Player.cs");
			}
			// Pauses the editor; workingRotation is left as NaN.
			Debug.Break();
		}
		
	}

	public bool SwitchPlayerState(EPlayerState targetState)
	{
		// An unknown key returns false without calling OnExit, so the current state stays active.
		if(!playerStates.ContainsKey(targetState))
		{
			return false;
		}

		// The old state exits before the new one enters; state is set last, so GetState still
		// returns the previous state during OnEnter.
		currentState.OnExit();
		currentState = ((PlayerState)playerStates[targetState]);
		currentState.OnEnter();
		state = targetState;
		return true;
	}
}
