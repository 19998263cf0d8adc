/*
 * Shows a startup splash and sets up the game before the frontend scene loads. Awake logs a start
 * event, queries the upgrade purchase if the game is not yet unlocked, sizes the full-screen
 * texture to the screen and picks images by device size. Start resets some saved PlayerPrefs flags
 * and keeps others. It sets Interface's version and beach-unlock state from them, swaps the splash
 * image and starts Wait, which loads the frontend scene. CheckForInternet, Dots and
 * WaitForErrorQuit share the error flag and LoadingText to show a network message and then quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Intro : MonoBehaviour
{
    /// <summary>
    /// Read in Start from "HasStore", which Awake has just set to 0, so it is false here.
    /// </summary>
    private bool hasStore;

    /// <summary>
    /// When true, Awake skips purchase setup, Start saves "SEPurchased" as 1 and Wait loads the
    /// frontend without delay.
    /// </summary>
    public static bool IS_FULL_VERSION = false;
    public static bool IS_CHT_VERSION = true;
    public static bool IS_DEBUG = false;
    public GUIText LoadingText;
    public Texture Zalrizo;
    public Texture allelor;
    public Texture billabong;
    public Texture irons;
	
	public Texture iPadZalrizo;
    public Texture iPadallelor;
    public Texture iPadbillabong;
    public Texture iPadirons;
    public GUITexture Quit;
    /// <summary>
    /// Set by CheckForInternet; makes Dots show a fixed network message instead of its animated
    /// text.
    /// </summary>
    private bool error;
    private bool downloadCompleted;
    private bool debugVar = true;

    private string[] products = { "upgrade", "unlockall" };

    void Awake() {
        FlurryAnalytics.StartSession("YOUR_FLURRY_API_KEY");
        // The value is true if the build flag is set or a purchase was saved earlier, and is
        // logged as the text of the bool.
        FlurryAnalytics.LogEvent("start_game", new Dictionary<string, string> { {"full_version", (IS_FULL_VERSION || PlayerPrefs.GetInt("SEPurchased", 0) == 1).ToString()} });
        // Purchase setup runs only for free builds where no upgrade has been saved yet.
        if(!IS_FULL_VERSION && PlayerPrefs.GetInt("SEPurchased", 0) == 0) 
        {
            string base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
			GoogleIAB.init(base64EncodedPublicKey);
			string[] skus = { "com.allelor.bstse.upgrade" };
			GoogleIAB.queryInventory(skus);
        }
        
        
        int val = IS_FULL_VERSION ? 0 : 1;
        PlayerPrefs.SetInt("HasStore", 0);
        Mathfx.SetupMachine();
        this.Quit.enabled = false;
        LoadingText.material.color = Color.black;
       // In portrait, width and height are swapped so the centred inset still covers the screen.
       // For example, 320x480 portrait gives (-240,-160,480,320).
       if(Screen.orientation == ScreenOrientation.Portrait)
           this.guiTexture.pixelInset =  new Rect(-Screen.height/2,-Screen.width/2,Screen.height,Screen.width);
       else
           this.guiTexture.pixelInset =  new Rect(-Screen.width/2,-Screen.height/2,Screen.width,Screen.height);
       if(iPhoneSettings.generation == iPhoneGeneration.iPad1Gen || iPhoneSettings.generation == iPhoneGeneration.iPad2Gen)
       {
           iPhoneKeyboard.autorotateToPortrait = false;
           iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
           iPhoneKeyboard.autorotateToLandscapeLeft = true;
           iPhoneKeyboard.autorotateToLandscapeRight = true;
       }
       else
       {
           iPhoneKeyboard.autorotateToPortrait = false;
           iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
           iPhoneKeyboard.autorotateToLandscapeLeft = true;
           iPhoneKeyboard.autorotateToLandscapeRight = false;
       }
       // The large image is used on a first-generation iPad or on any screen wider than 480
       // pixels, so a 960-wide screen gets it.
       if(iPhoneSettings.generation == iPhoneGeneration.iPad1Gen || Screen.width > 480)
           this.guiTexture.texture = iPadbillabong;
       else
           this.guiTexture.texture = billabong;
    }


    void Update()
    {
        foreach (Touch t in Input.touches)
        {
            if (t.phase == TouchPhase.Ended)
            {
                if (this.Quit.GetScreenRect().Contains(t.position))
                {
                    Application.Quit();
                }
            }
        }
    }

    void Start()
    {
        hasStore = PlayerPrefs.GetInt("HasStore", 0) == 1;

        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        Debug.Log("*******" + activity.Call<AndroidJavaObject>("getCacheDir").Call<string>("getCanonicalPath"));

        // Mode, Cheat, BigHead and BigBoard go back to 0 on each launch, while SEPurchased and
        // BeachesUnlocked persist.
        PlayerPrefs.SetInt("Mode", 0);
        PlayerPrefs.SetInt("Cheat", 0);
        if (IS_FULL_VERSION)
            PlayerPrefs.SetInt("SEPurchased", 1);
        // This must follow the SEPurchased write above, so that full builds read 1 and get SE.
        Interface.Version = PlayerPrefs.GetInt("SEPurchased", 0) == 0 ? Interface.GameVersion.SEFREE : Interface.GameVersion.SE;
        Interface.HasAllBeachesUnlocked = PlayerPrefs.GetInt("BeachesUnlocked", 0) == 1;
        PlayerPrefs.SetInt("BigHead", 0);
        PlayerPrefs.SetInt("BigBoard", 0);
       if(iPhoneSettings.generation == iPhoneGeneration.iPad1Gen || Screen.width > 480)
           this.guiTexture.texture = iPadallelor;
       else
           this.guiTexture.texture = allelor;
        // Started by name, so that StopCoroutine("Wait") in CheckForInternet can cancel it.
        StartCoroutine("Wait");
    }

    private IEnumerator Wait()
    {
        AssetBundle bundle = null;
        // Free builds keep the splash for two seconds. Full builds reach LoadLevel right away,
        // without yielding.
        if(!IS_FULL_VERSION)
                yield return new WaitForSeconds(2f);
        Application.LoadLevel("scene_ipad-Frontend");
    }

    private IEnumerator CheckForInternet()
    {
        yield return new WaitForSeconds(3f);
        // Checked once, after three seconds. If offline, it waits ten more seconds, then stops
        // Dots, sets error and starts the quit sequence.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            yield return new WaitForSeconds(10);
            StopCoroutine("Dots");
            error = true;
            QuitWithError("No network available. Quiting now.");
            StopCoroutine("Wait");
        }
    }

    private IEnumerator Dots(string str)
    {
        string dots = string.Empty;
        while (true)
        {
            if (error)
            {
                LoadingText.text = "No network available";
            }
            else
            {
                LoadingText.text = string.Format(str + dots);
            }
            // The suffix cycles "", ".", "..", "..." and back, every half second, until the
            // coroutine is stopped by name.
            if (dots.Equals("..."))
            {
                dots = string.Empty;
            }
            else
            {
                dots += ".";
            }
            yield return new WaitForSeconds(.5f);
        }
    }

    private void QuitWithError(string str)
    {
        // Started by name with the message as its argument: it shows the text, waits two seconds,
        // then quits.
        StartCoroutine("WaitForErrorQuit", str);
    }

    private IEnumerator WaitForErrorQuit(string str)
    {
        LoadingText.text = string.Format(str);
        yield return new WaitForSeconds(2f);
        Application.Quit();
    }

}
