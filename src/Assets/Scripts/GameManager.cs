/*
 * Sets up and runs one surfing session. Awake fills every reference the inspector left empty: it
 * looks most of them up by tag in the scene and takes the rest from this GameObject. Start must
 * run after that, because it uses those references. It loads the board, creates the environment
 * prefab for the saved location, turns the scene pieces to the wave direction, applies one shared
 * tint, prepares the UVs, energy and audio, and then either starts a tutorial or clears the
 * tutorial flags. Each frame, Update checks whether the timer has run out, which ends the session
 * and loads the loading scene, and then advances the player and then the camera.
 */
using UnityEngine;

/**
 * The GameManager handles the creation of the World.
 * It also ends the game and returns to the loading scene when the timer runs out.
 **/
public class GameManager : MonoBehaviour
{
/* Public Variables */
    public bool textureAtlasEnabled = true;
    /// <summary>
    /// Cleared in Start and set true there for any game type other than 0; together with an expired
    /// timer it triggers the main exit in Update.
    /// </summary>
    public bool tutorialComplete;
    public bool skipPressed;
    /// <summary>
    /// With an expired timer and tutorialComplete false, this flag takes the second exit, which
    /// saves no stats and writes Load as 2.
    /// </summary>
    public bool tutorialRetry;
    public Player player;
    public GameCamera gameCamera;
    public Ocean ocean;
    public WaveGenerator waveGenerator;
    public Wake wake;
    public Wave wave;
    public Arrow arrow;
    public CloudManager cloudManager;
    public Beach beach;
    public Environment environment;
    public TextureAtlas textureAtlas;
    public Achievements achievements;
    public BoardManager boardManager;
    public AudioManager audioManager;
    public PlayerScore playerScore;
    public UI ui;
    public GameObject boat;
    public LocationManager locationManager;

/* Private Variables */
    private TimeManager timeManager;
	

/* Functions */
    private void Awake()
    {
        // Turns off Unity's GUILayout pass for this behaviour.
        useGUILayout = false;

        Mathfx.SetupMachine();
		
        // The scene must contain an object tagged GameManager that carries a TimeManager;
        // otherwise gameObject is null and GetComponent throws.
        GameObject gameManager = GameObject.FindWithTag("GameManager");
        timeManager = (TimeManager)gameManager.GetComponent(typeof(TimeManager));
		
        // Each lookup runs only when the field is empty, which Unity's object bool test also
        // reports for a destroyed object. Every tag used here must exist in the scene, or the
        // GetComponent call is made on null.
        if(!player)
        {
            GameObject gameObject = GameObject.FindWithTag("Player");
            player = (Player)gameObject.GetComponent(typeof(Player));
        }
        if(!gameCamera)
        {
            GameObject gameObject = GameObject.FindWithTag("MainCamera");
            gameCamera = (GameCamera)gameObject.GetComponent(typeof(GameCamera));
        }
        if(!ocean)
        {
            GameObject gameObject = GameObject.FindWithTag("Ocean");
            ocean = (Ocean)gameObject.GetComponent(typeof(Ocean));
        }
        if(!waveGenerator)
        {
            GameObject gameObject = GameObject.FindWithTag("WaveGenerator");
            waveGenerator = (WaveGenerator)gameObject.GetComponent(typeof(WaveGenerator));
        }
        if(!wave)
        {
            GameObject gameObject = GameObject.FindWithTag("Wave");
            wave = (Wave)gameObject.GetComponent(typeof(Wave));
        }
        if(!wake)
        {
            GameObject gameObject = GameObject.FindWithTag("Wake");
            wake = (Wake)gameObject.GetComponent(typeof(Wake));
        }
        if(!arrow)
        {
            GameObject gameObject = GameObject.FindWithTag("Arrow");
            arrow = (Arrow)gameObject.GetComponent(typeof(Arrow));
        }
        // Clouds are optional: a missing tag leaves cloudManager null, and Start checks it before
        // each use.
        if(!cloudManager)
        {
            GameObject gameObject = GameObject.FindWithTag("CloudManager");
            if(gameObject)
            {
                cloudManager = (CloudManager)gameObject.GetComponent(typeof(CloudManager));
            }
        }
        if(!beach)
        {
            GameObject gameObject = GameObject.FindWithTag("Beach");
            beach = (Beach)gameObject.GetComponent(typeof(Beach));
        }
        if(!ui)
        {
            GameObject gameObject = GameObject.FindWithTag("UI");
            ui = (UI)gameObject.GetComponent(typeof(UI));
        }
        if(!boat)
        {
            boat = GameObject.FindWithTag("Boat");
        }
        // Unlike the tagged lookups above, these four components must sit on this same GameObject.
        if(!textureAtlas)
        {
            textureAtlas = (TextureAtlas)this.gameObject.GetComponent(typeof(TextureAtlas));
        }
        if(!achievements)
        {
            achievements = (Achievements)this.gameObject.GetComponent(typeof(Achievements));
        }
        if(!boardManager)
        {
            boardManager = (BoardManager)this.gameObject.GetComponent(typeof(BoardManager));
        }
        if(!audioManager)
        {
            audioManager = (AudioManager)this.gameObject.GetComponent(typeof(AudioManager));
        }
    }


    // Use this for initialization
    private void Start()
    {
        tutorialComplete = false;
        tutorialRetry = false;
        skipPressed = false;
		
        // The board is loaded before the current board is read and handed to the player.
        boardManager.LoadCurrentBoard();
        player.SetBoard(boardManager.GetCurrentBoard());

        string prefabName = "EnvironmentsIPad/";
        // The prefab path is the folder prefix plus the saved location name, and it falls back to
        // the default written here when no location was saved.
        prefabName += PlayerPrefs.GetString("location", "BurleighHeads");
		
        GameObject asset = (GameObject)Instantiate(CKResources.Load(prefabName));
        environment = (Environment)asset.GetComponent(typeof(Environment));
        environment.transform.parent = this.transform;
		
        // The wave generator is initialised from the environment before its directionRotation is
        // read. The same rotation is then copied to the beach, clouds, player, camera, wave and
        // environment so that all of them face one heading.
        waveGenerator.Initialise(environment);
        gameCamera.underwaterColour = environment.defaultColour;
        // Only the alpha of the copied default colour is changed, to half opacity.
        gameCamera.underwaterColour.a = 0.5f;

        beach.transform.rotation = waveGenerator.directionRotation;
        if(cloudManager)
        {
            cloudManager.transform.rotation = waveGenerator.directionRotation;
        }
        player.SetRotation(waveGenerator.directionRotation);
        gameCamera.SetRotation(waveGenerator.directionRotation);
        wave.SetRotation(waveGenerator.directionRotation);
        environment.SetRotation(waveGenerator.directionRotation);

        player.beachStart = environment.beachStart;
        player.Initialise();
        beach.SetBeachMaterial(environment.beachMaterialSolid);
        // When the environment has no beach start, the beach and all its children are deactivated,
        // after its material has already been set.
        if(!environment.beachStart)
        {
            beach.gameObject.SetActiveRecursively(false);
        }

        // A single mid-grey (0.5 on each channel) goes into every tint slot: beach _Color and
        // _Emission, skybox _Tint, ocean _Color and the texture atlas, so they all match. Reading
        // Renderer.material gives this renderer its own material instance.
        Color colour = new Color(0.5f, 0.5f, 0.5f);
        Material skyboxMaterial = ((Skybox)gameCamera.GetComponent("Skybox")).material;
        Material oceanMaterial = ((MeshRenderer)ocean.GetComponent("MeshRenderer")).material;
		
        environment.beachMaterialSolid.SetColor("_Color", colour);
        environment.beachMaterialCutout.SetColor("_Emission", colour);
        skyboxMaterial.SetColor("_Tint", colour);
        oceanMaterial.SetColor("_Color", colour);
        textureAtlas.SetColour(colour);

        // Atlas building can be switched off with textureAtlasEnabled, but the atlas colour above
        // is set either way.
        if(textureAtlasEnabled)
        {
            textureAtlas.CreateAtlas();
        }

        // The ocean's alpha fade range and distances come straight from the environment.
        ocean.minAlpha = environment.minAlpha;
        ocean.maxAlpha = environment.maxAlpha;
        ocean.minAlphaDistance = environment.minAlphaDistance;
        ocean.maxAlphaDistance = environment.maxAlphaDistance;

        beach.InitialiseUVs();
        ocean.InitialiseUVs();
        wake.InitialiseUVs();
        wave.InitialiseUVs();
        if(cloudManager)
        {
            cloudManager.InitialiseCloudMaterials();
        }
        achievements.InitialiseAchievements();
        gameCamera.InitialiseMaterials();
        audioManager.InitialiseAudio();

        // Fix sorting problem between beachimpact and tint
        player.splash.renderer.material.renderQueue = 20000;

        // GUI
        bool timerActive = true;
        // timerActive is fixed at true here, so the timer object is switched on in every session.
        ui.timer.gameObject.SetActiveRecursively(timerActive);
		
        SurfingStats.Initialise();
        // The stored MaxEnergy (0 when nothing is stored) is raised to the environment default
        // when that is higher, and the new value is written back, so the stored value can only
        // grow. For example, stored 80 with a default of 100 saves 100, while stored 120 stays at
        // 120. On ANDROID the level-2 default is used instead.
        ui.energy.MaxEnergy = PlayerPrefs.GetFloat("MaxEnergy", 0);
        if(Interface.Version == Interface.GameVersion.ANDROID)
        {
            if(environment.DefaultEnergyLevel2 > ui.energy.MaxEnergy)
            {
                ui.energy.MaxEnergy = environment.DefaultEnergyLevel2;
                PlayerPrefs.SetFloat("MaxEnergy", ui.energy.MaxEnergy);
            }
        }
        else
        {
            if(environment.DefaultEnergyLevel > ui.energy.MaxEnergy)
            {
                ui.energy.MaxEnergy = environment.DefaultEnergyLevel;
                PlayerPrefs.SetFloat("MaxEnergy", ui.energy.MaxEnergy);
            }
        }

        // GameType 0 instantiates a tutorial prefab through Resources rather than CKResources. SE,
        // SEFREE and any unlisted version use TutorialSE, and DALRADEX uses TutorialVE. Any other
        // game type sets both flags, so the first exit in Update fires as soon as the timer
        // expires.
        if(PlayerPrefs.GetInt("GameType", 1) == 0)
        {
            tutorialComplete = false;			
            GameObject tutorialManagerObject;
            switch(Interface.Version)
            {
            case Interface.GameVersion.SE:
                tutorialManagerObject = (GameObject)Instantiate(Resources.Load("tutorialbundles/"+environment.TutorialSE));
                break;
            case Interface.GameVersion.SEFREE:
                tutorialManagerObject = (GameObject)Instantiate(Resources.Load("tutorialbundles/"+environment.TutorialSE));
                break;
            case Interface.GameVersion.DALRADEX:
                tutorialManagerObject = (GameObject)Instantiate(Resources.Load("tutorialbundles/"+environment.TutorialVE));
                break;
            default:
                tutorialManagerObject = (GameObject)Instantiate(Resources.Load("tutorialbundles/"+environment.TutorialSE));
                break;
            }
        }
        else
        {
            tutorialComplete = true;
            skipPressed = true;
        }
    }
	
    void FixedUpdate()
    {
    }
	
    void Update()
    {
        achievements.CheckCrystal();

        // If both flags were set, this first branch would win, because it is tested first.
        if(ui.timer.currentTime <= 0 && tutorialComplete)
        {
            audioManager.StopAll();
            timeManager.UnpauseTime(0.0f);
            SurfingStats.SaveStats();
            // Game type 0 updates career trick achievements. Other types store the score,
            // truncated to an int, as LastScore.
            if(PlayerPrefs.GetInt("GameType", 1) == 0)
            {
                achievements.UpdateCareerTricksDone();
            }
            else
            {
                PlayerPrefs.SetInt("LastScore", (int)ui.score.score);
            }
            Debug.Log("Quit Game 1");
            // Load differs between the two exits (1 here, 2 on retry), and Mode is written only on
            // this path.
            PlayerPrefs.SetInt("Mode", 1);
            PlayerPrefs.SetInt("Load", 1);
            // The method carries on after LoadLevel, so the player and camera updates below still
            // run this frame.
            Application.LoadLevel("scene_ipad-LOADING");
        }
        else if(ui.timer.currentTime <= 0 && tutorialRetry)
        {
            audioManager.StopAll();
            timeManager.UnpauseTime(0.0f);
            Debug.Log("Quit Game 2");
            PlayerPrefs.SetInt("Load", 2);
            Application.LoadLevel("scene_ipad-LOADING");
        }

        // The player is updated first and the camera second, in this fixed order every frame.
        player.MyUpdate();
        gameCamera.MyUpdate();
    }
}
