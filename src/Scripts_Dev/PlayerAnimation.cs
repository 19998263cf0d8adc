/*
 * Drives a surfer character's look and sound through Unity's legacy Animation system. Awake sets
 * loop and clamp modes on the named clips and readies two additive lean layers at a frozen pose.
 * It also attaches animation events that call the Play*Audio methods at fixed clip times, scales
 * the effect volumes by the game manager's global volume, caches the child transforms for body
 * parts and board pieces, and reads the BigHead and BigBoard preferences. Awake must run before
 * InitialiseCharacter, SetCharacterData or SetBoard, because those use the cached transforms and
 * characterManager.
 */
using UnityEngine;

public class PlayerAnimation : MonoBehaviour {
	
	public AudioSource audioPaddleLeft;
	public AudioSource audioPaddleRight;
	public AudioSource audioSplash1;
	public AudioSource audioSplash2;
	public AudioSource audioBreakBoard;
	public AudioSource audioBreakBone;
	
	private AudioManager audioManager;
	
	private Transform body;
	private Transform shorts;
	private Transform face;
	private Transform hair;
	private Transform board;
	private Transform broken1;
	private Transform broken2;
	
	private CharacterManager characterManager;

	public bool goofy;
	public bool bigHead;
	public bool bigBoard;
	
	void Awake() {
		// Set animation wrap modes.
		animation.wrapMode = WrapMode.ClampForever;
		animation["surf_idle"].wrapMode = WrapMode.Loop;
		animation["surf_right_idle"].wrapMode = WrapMode.Loop;
		animation["surf_left_idle"].wrapMode = WrapMode.Loop;
		animation["paddle_idle"].wrapMode = WrapMode.Loop;
		animation["paddle_left"].wrapMode = WrapMode.Loop;
		animation["paddle_right"].wrapMode = WrapMode.Loop;
		animation["paddle_front"].wrapMode = WrapMode.Loop;
		animation["surf_backward"].wrapMode = WrapMode.Loop;
		animation["surf_forward"].wrapMode = WrapMode.Loop;
		animation["sitting"].wrapMode = WrapMode.Loop;
		animation["in_water"].wrapMode = WrapMode.Loop;
		animation["menu_idle1"].wrapMode = WrapMode.Loop;
		animation["on_shore_idle"].wrapMode = WrapMode.Loop;
		animation["tube_riding"].wrapMode = WrapMode.Loop;
		animation["boat_idle"].wrapMode = WrapMode.Loop;
		animation["menu_idle_female"].wrapMode = WrapMode.Loop;
		animation["menu_idle_male"].wrapMode = WrapMode.Loop;
		animation["menu_select1"].wrapMode = WrapMode.Once;
		animation["menu_select2"].wrapMode = WrapMode.Once;
		animation["menu_select_girl1"].wrapMode = WrapMode.Once;
		animation["menu_select_girl2"].wrapMode = WrapMode.Once;

		// Lean
		animation["lean_right"].layer = 10;
		animation["lean_right"].blendMode = AnimationBlendMode.Additive;
		animation["lean_right"].wrapMode = WrapMode.ClampForever;
		animation["lean_right"].enabled = true;
		animation["lean_right"].weight = 1f;
		animation["lean_right"].normalizedTime = 0f;
		animation["lean_right"].speed = 0f;
		
		animation["lean_left"].layer = 10;
		animation["lean_left"].blendMode = AnimationBlendMode.Additive;
		animation["lean_left"].wrapMode = WrapMode.ClampForever;
		animation["lean_left"].enabled = true;
		animation["lean_left"].weight = 1f;
		animation["lean_left"].normalizedTime = 0f;
		animation["lean_left"].speed = 0f;
		
		// acquire main script components
		GameObject gameManager = GameObject.FindWithTag("GameManager");
		// If no object is tagged GameManager, audioManager stays null and the volume scaling below
		// is skipped, leaving the volumes as set on the sources.
		if(gameManager) {
			audioManager = gameManager.GetComponent(typeof(AudioManager)) as AudioManager;
		}
		
		// set animation events
		AnimationEvent evt_paddle_left = new AnimationEvent();
		evt_paddle_left.functionName = "PlayPaddleLeftAudio";
		evt_paddle_left.time = 0.18f;
		animation["paddle_left"].clip.AddEvent(evt_paddle_left);		
		
		AnimationEvent evt_paddle_right = new AnimationEvent();
		evt_paddle_right.functionName = "PlayPaddleRightAudio";
		evt_paddle_right.time = 0.18f;
		animation["paddle_right"].clip.AddEvent(evt_paddle_right);
		
		// paddle_front fires the right paddle sound at 0.06 s and the left one at 0.5 s, giving
		// one stroke per side in each loop.
		AnimationEvent evt_paddle_front1 = new AnimationEvent();
		evt_paddle_front1.functionName = "PlayPaddleLeftAudio";
		evt_paddle_front1.time = 0.5f;
		animation["paddle_front"].clip.AddEvent(evt_paddle_front1);
		
		AnimationEvent evt_paddle_front2 = new AnimationEvent();
		evt_paddle_front2.functionName = "PlayPaddleRightAudio";
		evt_paddle_front2.time = 0.06f;
		animation["paddle_front"].clip.AddEvent(evt_paddle_front2);
		
		AnimationEvent evt_turn1 = new AnimationEvent();
		evt_turn1.functionName = "PlayPaddleLeftAudio";
		evt_turn1.time = 0.14f;	
		animation["sit_turn_left"].clip.AddEvent(evt_turn1);
		
		AnimationEvent evt_turn2 = new AnimationEvent();
		evt_turn2.functionName = "PlayPaddleRightAudio";
		evt_turn2.time = 0.14f;	
		animation["sit_turn_right"].clip.AddEvent(evt_turn2);

		AnimationEvent evt_over1 = new AnimationEvent();
		evt_over1.functionName = "PlaySplash1Audio";
		evt_over1.time = 0.4f;	
		animation["falling_left"].clip.AddEvent(evt_over1);
		
		AnimationEvent evt_over2 = new AnimationEvent();
		evt_over2.functionName = "PlaySplash1Audio";
		evt_over2.time = 1.0f;	
		animation["falling_right"].clip.AddEvent(evt_over2);
		
		// falling_right plays a splash at 1.0 s, then paddle sounds at 1.55 s and 2.08 s, so its
		// events are spread over about two seconds of the clip.
		AnimationEvent evt_over3 = new AnimationEvent();
		evt_over3.functionName = "PlayPaddleRightAudio";
		evt_over3.time = 1.55f;	
		animation["falling_right"].clip.AddEvent(evt_over3);
		
		AnimationEvent evt_over4 = new AnimationEvent();
		evt_over4.functionName = "PlayPaddleLeftAudio";
		evt_over4.time = 2.08f;	
		animation["falling_right"].clip.AddEvent(evt_over4);
		
		AnimationEvent evt_over5 = new AnimationEvent();
		evt_over5.functionName = "PlayPaddleLeftAudio";
		evt_over5.time = 1.20f;	
		animation["falling_back"].clip.AddEvent(evt_over5);
		
		AnimationEvent evt_over6 = new AnimationEvent();
		evt_over6.functionName = "PlayPaddleRightAudio";
		evt_over6.time = 1.42f;	
		animation["falling_back"].clip.AddEvent(evt_over6);
		
		// audio setup
		if(audioManager) {
			// Volumes are multiplied in place. For example, a source at 0.8 with globalVolume 0.5
			// ends at 0.4.
			audioPaddleLeft.volume *= audioManager.globalVolume;
			audioPaddleRight.volume *= audioManager.globalVolume;
			audioSplash1.volume *= audioManager.globalVolume;
			audioSplash2.volume *= audioManager.globalVolume;
			audioBreakBoard.volume *= audioManager.globalVolume;
			audioBreakBone.volume *= audioManager.globalVolume;
		}		

		// transforms
		body = transform.Find("Body");
		shorts = transform.Find("Shorts");
		face = transform.Find("Head");
		hair = transform.Find("Hair");
		board = transform.Find("NULL_GlobalCtr/NULL_board/board/Board");
		broken1 = transform.Find("NULL_GlobalCtr/NULL_board/broken_board/broken_board1/Broken_board1");
		broken2 = transform.Find("NULL_GlobalCtr/NULL_board/broken_board/broken_board2/Broken_board2");
		
		// managers
		characterManager = gameObject.GetComponent(typeof(CharacterManager)) as CharacterManager;
		
		// player prefs
		if(PlayerPrefs.GetInt("BigHead", 0) == 0) {
			bigHead = false;
		} else {
			bigHead = true;
		}
		if(PlayerPrefs.GetInt("BigBoard", 0) == 0) {
			bigBoard = false;
		} else {
			bigBoard = true;
		}
	}
	
	public void InitialiseCharacter(bool fe)
	{
		// Calls LoadCharacter on every call before asking for the current character, passes fe
		// through unchanged, and applies the returned data.
		characterManager.LoadCharacter();
		SetCharacterData(characterManager.GetCurrentCharacter(fe));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void PlayPaddleLeftAudio() {
		audioPaddleLeft.Play();
	}
	
	public void PlayPaddleRightAudio() {
		audioPaddleRight.Play();
	}

	public void PlaySplash1Audio() {
		audioSplash1.Play();
	}
	
	public void PlaySplash2Audio() {
		audioSplash2.Play();
	}
	
	public void PlayBreakBoardAudio() {
		// Both break sounds also vibrate the device through iPhoneUtils before playing.
		iPhoneUtils.Vibrate();
		audioBreakBoard.Play();
	}
	
	public void PlayBreakBoneAudio() {
		iPhoneUtils.Vibrate();
		audioBreakBone.Play();
	}
	
	public void SetHairColour(Color hairColour) {
		// The change goes to the shared mesh asset, so every renderer using that mesh gets the
		// colour. For example, a 500-vertex hair mesh gets a 500-element array with every entry
		// set to hairColour.
		Mesh mesh = ((SkinnedMeshRenderer)hair.GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh;
		
		int count = mesh.vertices.Length;
		Color[] colors = new Color[count];
		for(int i=0; i<count; i++) {
			colors[i] = hairColour;
		}
		mesh.colors = colors;
	}
	
	// set character appearance
	public void SetCharacterData(CharacterData characterData) {
		
		((SkinnedMeshRenderer)body.GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh = characterData.bodyMesh;
		body.gameObject.renderer.material.mainTexture = characterData.bodyTexture;
		
		// When the character has no shorts mesh, the shorts object and its children are
		// deactivated. Otherwise the object is reactivated first, then its mesh and texture are
		// set.
		if(characterData.shortsMesh) {
			shorts.gameObject.SetActiveRecursively(true);
			((SkinnedMeshRenderer)shorts.GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh = characterData.shortsMesh;
			shorts.gameObject.renderer.material.mainTexture = characterData.shortsTexture;
		} else {
			shorts.gameObject.SetActiveRecursively(false);
		}
		
		
		((SkinnedMeshRenderer)face.GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh = characterData.faceMesh;
		face.gameObject.renderer.material.mainTexture = characterData.faceTexture;
		
		((SkinnedMeshRenderer)hair.GetComponent(typeof(SkinnedMeshRenderer))).sharedMesh = characterData.hairMesh;
		hair.gameObject.renderer.material.mainTexture = characterData.bodyTexture;
		SetHairColour(characterData.hairColour);
		
		// The goofy flag is stored on this component and then applied as a mirror by SetGoofy.
		goofy = characterData.goofy;
		SetGoofy(goofy);
		
		// big head
		bigHead = PlayerPrefs.GetInt("BigHead", 0) != 0;
		SetBigHead(bigHead);
		
	}
	
	public void SetBoard(Board surfboard) {
		(board.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = surfboard.boardMesh;
		board.gameObject.renderer.material.mainTexture = surfboard.boardTexture;
		(broken1.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = surfboard.broken1Mesh;
		broken1.gameObject.renderer.material.mainTexture = surfboard.boardTexture;
		(broken2.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = surfboard.broken2Mesh;
		broken2.gameObject.renderer.material.mainTexture = surfboard.boardTexture;
		
		// big board
		SetBigBoard(bigBoard);
	}
	
	public void SetBoardBroken(bool isBroken) {
		// Exactly one form is visible at a time: either the whole board, or both broken halves.
		if(isBroken) {
			board.gameObject.SetActiveRecursively(false);
			broken1.gameObject.SetActiveRecursively(true);
			broken2.gameObject.SetActiveRecursively(true);
		} else {
			board.gameObject.SetActiveRecursively(true);
			broken1.gameObject.SetActiveRecursively(false);
			broken2.gameObject.SetActiveRecursively(false);
		}
	}
	
	public void TestFunction() {
		shorts.gameObject.SetActiveRecursively(false);
	}
	
	// set big head
	public void SetBigHead(bool bigHead) {
		// The parameter shadows the field, so this.bigHead keeps the value. Scale 2 doubles the
		// face and hair, and the choice is saved to preferences at once.
		this.bigHead = bigHead;
		
		if(bigHead) {
			face.localScale = new Vector3(2f, 2f, 2f);
			hair.localScale = new Vector3(2f, 2f, 2f);
			PlayerPrefs.SetInt("BigHead", 1);
		} else {
			face.localScale = new Vector3(1f, 1f, 1f);
			hair.localScale = new Vector3(1f, 1f, 1f);
			PlayerPrefs.SetInt("BigHead", 0);
		}
	}
	
	// set big board
	public void SetBigBoard(bool bigBoard) {
		this.bigBoard = bigBoard;
		
		if(bigBoard) {
			// Stretches only the local Z axis. For example, a board 2 units long along Z becomes 3
			// units long, while width and thickness stay the same.
			board.localScale = new Vector3(1f, 1f, 1.5f);
			broken1.localScale = new Vector3(1f, 1f, 1.5f);
			broken2.localScale = new Vector3(1f, 1f, 1.5f);
			PlayerPrefs.SetInt("BigBoard", 1);
		} else {
			board.localScale = new Vector3(1f, 1f, 1f);
			broken1.localScale = new Vector3(1f, 1f, 1f);
			broken2.localScale = new Vector3(1f, 1f, 1f);
			PlayerPrefs.SetInt("BigBoard", 0);
		}
	}
	
	public void SetGoofy(bool  isGoofy) {
		// A negative X scale mirrors the whole character and its children, swapping left and
		// right. This method neither updates the goofy field nor saves the choice.
		if(isGoofy) {
			gameObject.transform.localScale = new Vector3 (-1, 1, 1);
		} else {
			gameObject.transform.localScale = new Vector3 (1, 1, 1);
		}
	}
	
}
