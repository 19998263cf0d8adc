/*
 * Base for the player states, which are run through OnEnter, Update, CheckTransitions and OnExit.
 * When CheckTransitions returns true, targetState holds the next state. Initialise must run before
 * any of these, since it fills the shared references by looking up tagged scene objects.
 */
using UnityEngine;

public class PlayerState
{
	/// <summary>
	/// In every state shown, this is written just before CheckTransitions returns true.
	/// </summary>
	public EPlayerState targetState;

	// Main scripts
	protected InputManager input;
	protected GameCamera gameCamera;
	protected Ocean ocean;
	protected WaveGenerator waveGenerator;
	protected Wave wave;
	protected Achievements achievements;
	
	protected Player player;
	protected Transform playerTransform;
	protected PlayerAnimation playerAnimation;
	protected Board board;
	
	protected Vector3 cameraBeachPosition;
	
	protected AudioManager audioManager;
	protected TimeManager timeManager;
	
	protected UI ui;
	
	protected Boat boat;
	protected Arrow arrow;
	
	protected Beach beach;
	
	/// <summary>
	/// Every FindWithTag result except the boat's is used without a null check, so each of those
	/// tagged objects must be in the scene.
	/// </summary>
	public void Initialise() {
		
		// acquire gameObjects
		GameObject inputManager = GameObject.FindWithTag("InputManager");
		input = inputManager.GetComponent(typeof(InputManager)) as InputManager;
		
		GameObject mainCamera = GameObject.FindWithTag("MainCamera");
		gameCamera = mainCamera.GetComponent(typeof(GameCamera)) as GameCamera;
		
		GameObject ocean = GameObject.FindWithTag("Ocean");
		this.ocean = ocean.GetComponent(typeof(Ocean)) as Ocean;
		
		GameObject waveGenerator = GameObject.FindWithTag("WaveGenerator");
		this.waveGenerator = waveGenerator.GetComponent(typeof(WaveGenerator)) as WaveGenerator;
		
		GameObject wave = GameObject.FindWithTag("Wave");
		this.wave = wave.GetComponent(typeof(Wave)) as Wave;
		
		GameObject ui = GameObject.FindWithTag("UI");
		this.ui = ui.GetComponent(typeof(UI)) as UI;
		
		GameObject boat = GameObject.FindWithTag("Boat");
		// The boat is optional; without it the field stays null and the states that follow the
		// boat cannot run.
		if(boat) {
			this.boat = boat.GetComponent(typeof(Boat)) as Boat;
		}
		
		GameObject gameManager = GameObject.FindWithTag("GameManager");
		this.achievements = gameManager.GetComponent(typeof(Achievements)) as Achievements;

		GameObject arrow = GameObject.FindWithTag("Arrow");
		this.arrow = arrow.GetComponent(typeof(Arrow)) as Arrow;
		
		GameObject beach = GameObject.FindWithTag("Beach");
		this.beach = beach.GetComponent(typeof(Beach)) as Beach;
				
		GameObject playerObject = GameObject.FindWithTag("Player");
		player = playerObject.GetComponent(typeof(Player)) as Player;
		playerTransform = player.transform;
		playerAnimation = player.playerAnimation;
		board = player.board;
		
		GameObject environment = GameObject.FindWithTag("Environment");
		Environment environmentScript = environment.GetComponent(typeof(Environment)) as Environment;
		// Vector3 is a struct, so this is a copy taken once, and later changes to the
		// environment's field do not reach the states.
		cameraBeachPosition = environmentScript.cameraBeachPosition;
		
		// shared scripts
		audioManager = gameManager.GetComponent(typeof(AudioManager)) as AudioManager;
		timeManager = gameManager.GetComponent(typeof(TimeManager)) as TimeManager;

	}
	
	public virtual void OnEnter()
	{
		
	}
	
	public virtual void OnExit()
	{
		
	}
	
	public virtual void Update()
	{

	}
	
	public virtual bool CheckTransitions()
	{
		// By default a state never asks to change.
		return false;
	}

}
