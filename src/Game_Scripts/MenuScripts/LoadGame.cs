/*
 * Shows a full-screen loading texture, hides the frame and requests an ad on FadeOn. Each Kick
 * counts a frame in Time and, once no ad is awaited, sends "LoadGame" to parent objects. Kick
 * always returns true.
 */
using UnityEngine;

public class LoadGame : MonoBehaviour
{
	public AssetControlMgr AssetMgr;
	public GUITexture loading;
	public GUITexture frame;
	int Time;
	
	// Use this for initialization
	void Start ()
	{
		loading.enabled = false;
		// The inset is centred on the object; an 800x600 screen gives Rect(-400, -300, 800, 600).
		loading.pixelInset = new Rect(-Screen.width/2, -Screen.height/2, Screen.width, Screen.height);
	}
	
	public int Tap (float x, float y, bool doubleclick)
	{
		int b = AssetMgr.CheckButtons (x, y);
		
		return b;
	}

	public void FadeOn ()
	{
		Time = 0;
		loading.enabled = true;

		frame.enabled = false;
		
		ChartboostAdsManager.showAd();
	}
	
	public void FadeOff ()
	{


	}

	public bool Kick()
	{
		Time++;




		
		if (!ChartboostAdsManager.WaitingForAd)
		{
			// Sent on every Kick while no ad is awaited, not only once.
			gameObject.SendMessageUpwards("LoadGame");
		}

		return true;
	}
	
	
	// Update is called once per frame
	void Update ()
	{

	}
	

}
