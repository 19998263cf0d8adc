/*
 * Runs a cheats menu of eight bars, in which taps on bars 3 to 7 trigger save-data actions on
 * GameSave: resetting prefs, adding money, wiping career data, unlocking everything, or toggling
 * the "EasyOpen" player pref. InitAssets creates the bars in a fixed slot order that Tap's switch
 * depends on, so reordering its blocks changes what each tap does. FadeOff slides the bars and
 * logo back toward their start positions, and Kick reports whether bar 0 has reached its target.
 */
using UnityEngine;

public class Cheat : MonoBehaviour
{
	public AssetControlMgr AssetMgr;
	public FEMaster FEMasterScript;
	public AudioClip forwardAudioClip;
	public GameSave GS;
	// Use this for initialization
	private void Start()
	{
		// Falls back to the object tagged FEMaster when no reference was assigned; Tap needs it to
		// play sounds.
		if (!FEMasterScript)
		{
            GameObject fm =  GameObject.FindWithTag("FEMaster");
            FEMasterScript = (FEMaster)fm.GetComponent(typeof(FEMaster));
		}
	}
	
	// Update is called once per frame
	private void Update()
	{
	}
	
	/// <summary>
	/// Hit-tests (x, y) against the bars and runs the action bound to the hit index, playing
	/// forwardAudioClip for each handled index. Every index, handled or not, is returned to the
	/// caller.
	/// </summary>
	public int Tap(float x, float y, bool doubleclick)
	{
		int ret = AssetMgr.CheckButtons(x,  y);
		switch (ret)
		{
			// Case numbers follow the order in InitAssets: 3 Reset playerprefs, 4 Add 50 Money, 5
			// Wipe Career data, 6 Unlock All, 7 Easy Unlock.
			case 3:
				GS.ResetAllPrefs();
				FEMasterScript.PlaySound(forwardAudioClip);
				break;
			case 4:
				GS.AddMoney();
				FEMasterScript.PlaySound(forwardAudioClip);
				break;
			case 5:
				GS.NewCareerReset();
				FEMasterScript.PlaySound(forwardAudioClip);
				break;
			case 6:
				GS.UnLockAll();
				FEMasterScript.PlaySound(forwardAudioClip);
				break;
			case 7:
				FEMasterScript.PlaySound(forwardAudioClip);
				// Flips EasyOpen between 0 and 1, with a missing key counting as 0, and relabels
				// bar 7 to match. InitAssets reads the same key, so the label is correct when the
				// menu opens again.
				if(PlayerPrefs.GetInt("EasyOpen",0) == 0)
				{
					PlayerPrefs.SetInt("EasyOpen", 1);
					AssetMgr.SetBarText(7, "Easy Unlock On");
				}							
				else
				{
					PlayerPrefs.SetInt("EasyOpen", 0);
					AssetMgr.SetBarText(7, "Easy Unlock Off");
				}
				break;
		}

		return ret;
	}

	public void FadeOn()
	{
		InitAssets();
	}

	public void FadeOff()
	{
		FadeOffAssets();
	}
	
	public bool Kick()
	{
		// Reports true once bar 0 (Back) has reached its target position.
		return AssetMgr.IsBarAtTarget(0);
		
	}

	private void UpdateText() 
	{
	}

	
	
	// Init Menu
	
	private void InitAssets()
	{
		// Slots are assigned in order: 0 Back, 1 Options Menu heading, 2 Cheats heading, then 3 to
		// 7 for the cheat buttons matched by Tap's switch.
		int barIndex = 0;
		// Back
		AssetMgr.SetBarActive(barIndex, true);
		AssetMgr.SetBarPosition(barIndex, -2f, -0.4f);			
		AssetMgr.SetBarTargetPosition(barIndex, -0.8f, -0.4f);		
		AssetMgr.SetFont(barIndex, 1);		
		AssetMgr.SetRotation(barIndex, Vector3.zero);
		AssetMgr.SetGuiTexture(barIndex, 1);
		AssetMgr.SetColour(barIndex, Color.white);
		AssetMgr.SetMargin(barIndex, 120.0f);
		AssetMgr.SetBarText(barIndex, Language.Translate("Back"));
		AssetMgr.SetBarWidth(barIndex, 256);
		AssetMgr.Start_Coroutine(barIndex);
		AssetMgr.SetTextOffset(barIndex, 5f);
		AssetMgr.SetBarColour(barIndex, Color.black);
		barIndex++;
		
		// Options Menu
		AssetMgr.SetBarActive(barIndex, true);
		AssetMgr.SetBarPosition(barIndex, 2f, 0.4f);			
		AssetMgr.SetBarTargetPosition(barIndex, 0.54f, 0.4f);		
		AssetMgr.SetFont(barIndex, 2);		
		AssetMgr.SetRotation(barIndex, Vector3.zero);
		AssetMgr.SetGuiTexture(barIndex, 1);
		AssetMgr.SetColour(barIndex, Color.white);
		AssetMgr.SetMargin(barIndex, 120.0f);
		AssetMgr.SetBarText(barIndex, Language.Translate("Options Menu"));
		AssetMgr.SetBarWidth(barIndex, 256);
		AssetMgr.Start_Coroutine(barIndex);
		AssetMgr.SetTextOffset(barIndex, -6.3f);
		AssetMgr.SetBarColour(barIndex, Color.black);
		AssetMgr.SetAlignment(barIndex, WordAlignment.Right);
		AssetMgr.SetZ(barIndex, 0.3f);
		barIndex++;

		// Cheats		
		AssetMgr.SetBarActive(barIndex, true);
		AssetMgr.SetBarPosition(barIndex, 2f, 0.3f);			
		AssetMgr.SetBarTargetPosition(barIndex, 0.68f, 0.3f);		
		AssetMgr.SetFont(barIndex, 2);		
		AssetMgr.SetRotation(barIndex, Vector3.zero);
		AssetMgr.SetGuiTexture(barIndex, 1);
		AssetMgr.SetColour(barIndex, Color.white);
		AssetMgr.SetMargin(barIndex, 120.0f);
		AssetMgr.SetBarText(barIndex, Language.Translate("Cheats"));
		AssetMgr.SetBarWidth(barIndex, 256);
		AssetMgr.Start_Coroutine(barIndex);
		AssetMgr.SetTextOffset(barIndex, -6.3f);
		AssetMgr.SetBarColour(barIndex, new Color(0.16f,0.345f, 0.435f));
		AssetMgr.SetAlignment(barIndex, WordAlignment.Right);
		AssetMgr.SetZ(barIndex, 0.1f);
		barIndex++;


		// Reset Player Prefs
		float iY = 0.2f;
		AssetMgr.SetBarActive(barIndex, true);
		AssetMgr.SetBarPosition(barIndex, 0f, 2.25f);			
		AssetMgr.SetBarTargetPosition(barIndex, 2f, iY);		
		AssetMgr.SetFont(barIndex, 2);		
		AssetMgr.SetRotation(barIndex, Vector3.zero);
		AssetMgr.SetGuiTexture(barIndex, 1);
		AssetMgr.SetColour(barIndex, Color.black);
		AssetMgr.SetMargin(barIndex, 120.0f);
		AssetMgr.SetBarText(barIndex, Language.Translate("Reset playerprefs"));
		AssetMgr.SetBarWidth(barIndex, 170);
		AssetMgr.Start_Coroutine(barIndex);
		AssetMgr.SetTextOffset(barIndex, 0f);
		AssetMgr.SetBarColour(barIndex, Color.white);
		AssetMgr.SetBarHeight(barIndex, 0.6f);
		barIndex++;		

		AssetMgr.SetBarActive(barIndex, true);
		AssetMgr.SetBarPosition(barIndex, 0f, 2.25f);			
		AssetMgr.SetBarTargetPosition(barIndex, 0f, iY);		
		AssetMgr.SetFont(barIndex, 2);		
		AssetMgr.SetRotation(barIndex, Vector3.zero);
		AssetMgr.SetGuiTexture(barIndex, 1);
		AssetMgr.SetColour(barIndex, Color.black);
		AssetMgr.SetMargin(barIndex, 120.0f);
		AssetMgr.SetBarText(barIndex, Language.Translate("Add 50 Money"));
		AssetMgr.SetBarWidth(barIndex, 170);
		AssetMgr.Start_Coroutine(barIndex);
		AssetMgr.SetTextOffset(barIndex, 0f);
		AssetMgr.SetBarColour(barIndex, Color.white);
		AssetMgr.SetBarHeight(barIndex, 0.6f);
		barIndex++;
		
		iY -= 0.1f;
		AssetMgr.SetBarActive(barIndex, true);
		AssetMgr.SetBarPosition(barIndex, 0f, 2.25f);			
		AssetMgr.SetBarTargetPosition(barIndex, 2f, iY);		
		AssetMgr.SetFont(barIndex, 2);		
		AssetMgr.SetRotation(barIndex, Vector3.zero);
		AssetMgr.SetGuiTexture(barIndex, 1);
		AssetMgr.SetColour(barIndex, Color.black);
		AssetMgr.SetMargin(barIndex, 120.0f);
		AssetMgr.SetBarText(barIndex, Language.Translate("Wipe Career data"));
		AssetMgr.SetBarWidth(barIndex, 170);
		AssetMgr.Start_Coroutine(barIndex);
		AssetMgr.SetTextOffset(barIndex, 0f);
		AssetMgr.SetBarColour(barIndex, Color.white);
		AssetMgr.SetBarHeight(barIndex, 0.6f);
		barIndex++;			

		AssetMgr.SetBarActive(barIndex, true);
		AssetMgr.SetBarPosition(barIndex, 0f, 2.25f);			
		AssetMgr.SetBarTargetPosition(barIndex, 0f, iY);		
		AssetMgr.SetFont(barIndex, 2);		
		AssetMgr.SetRotation(barIndex, Vector3.zero);
		AssetMgr.SetGuiTexture(barIndex, 1);
		AssetMgr.SetColour(barIndex, Color.black);
		AssetMgr.SetMargin(barIndex, 120.0f);
		AssetMgr.SetBarText(barIndex, Language.Translate("Unlock All"));
		AssetMgr.SetBarWidth(barIndex, 170);
		AssetMgr.Start_Coroutine(barIndex);
		AssetMgr.SetTextOffset(barIndex, 0f);
		AssetMgr.SetBarColour(barIndex, Color.white);
		AssetMgr.SetBarHeight(barIndex, 0.6f);
		barIndex++;	
		
		iY -= 0.1f;
		AssetMgr.SetBarActive(barIndex, true);
		AssetMgr.SetBarPosition(barIndex, 2, 2.25f);			
		AssetMgr.SetBarTargetPosition(barIndex, 2, iY);		
		AssetMgr.SetFont(barIndex, 2);		
		AssetMgr.SetRotation(barIndex, Vector3.zero);
		AssetMgr.SetGuiTexture(barIndex, 1);
		AssetMgr.SetColour(barIndex, Color.black);
		AssetMgr.SetMargin(barIndex, 120.0f);
		AssetMgr.SetBarText(barIndex, "Easy Unlock Off");
		AssetMgr.SetBarWidth(barIndex, 170);
		AssetMgr.Start_Coroutine(barIndex);
		AssetMgr.SetTextOffset(barIndex, 0f);
		AssetMgr.SetBarColour(barIndex, Color.white);
		AssetMgr.SetBarHeight(barIndex, 0.6f);
		// Replaces the label set above with one read from EasyOpen, so the button shows the stored
		// state as soon as the menu opens.
		if(PlayerPrefs.GetInt("EasyOpen",0) == 1)
			AssetMgr.SetBarText(barIndex, "Easy Unlock On");
		else
			AssetMgr.SetBarText(barIndex, "Easy Unlock Off");
		
		barIndex++;


		AssetMgr.SetLogoActive(true);			
		AssetMgr.SetLogoSize(100f ,80f);
		AssetMgr.SetLogoPosition(-1.0f, 0.35f);			
		AssetMgr.SetLogoTargetPosition(-0.4f, 0.35f);			
		// Slider coroutines run only on slots 0 to 2; FadeOffAssets stops the same three.
		for (int i = 0; i < 3; i++) 
		{
			AssetMgr.Start_CoroutineSlider(i);
		}
				
		// The 360 by 340 menu panel slides from (2.35, 2.05) to (0.2, -0.05).
		AssetMgr.SetMenuActive(true);			
		AssetMgr.SetMenuSize(360f ,340f);
		AssetMgr.SetMenuPosition(2.35f, 2.05f);			
		AssetMgr.SetMenuTargetPosition(0.2f, -0.05f);					
	}
	
	private void FadeOffAssets()
	{	
		// Sends the logo back to its start x of -1.0, stops the slider coroutines on slots 0 to 2,
		// and returns all nine slots to their start positions.
		AssetMgr.SetLogoTargetPosition(-1.0f, 0.35f);						
		AssetMgr.Stop_Coroutine(3);
		for (int i = 0; i < 3; i++) 
		{
			AssetMgr.Stop_CoroutineSlider(i);
		}		
		
		for (int i = 0; i < 9; i++)
		{
			AssetMgr.UseStartPosition(i);
		}				
	}
	
	
	

}
