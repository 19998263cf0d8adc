/*
 * Shows a full-screen texture and, after a short frame countdown, loads the level that Mathfx maps
 * from the saved "Load" value.
 */
using UnityEngine;


public class Loading : MonoBehaviour
{

    public int wait;

    void Awake()
    {
       this.guiTexture.pixelInset =  new Rect(-Screen.width/2,-Screen.height/2,Screen.width,Screen.height);
        Mathfx.SetupMachine();
    }



	// Use this for initialization
	void Start ()
        {
            wait = 10;
        }
	
	// Update is called once per frame
	void Update ()
	    {
            // wait starts at 10 and drops by one each frame, so the load fires on the eleventh
            // Update, and only then.
            if(wait == 0)
                {
                    int level = PlayerPrefs.GetInt("Load", 0);
                    if (Debug.isDebugBuild) Debug.Log("Load " + level);
                    Application.LoadLevel(Mathfx.GetLoadLevel(level));
                }
            wait--;
        }
}
