/*
 * Drives an achievements screen in which a 3D board slides in from the side, spins and moves up
 * and down under drags, and zooms with pinches. Tap sets the drag anchor that Touch measures
 * finger movement from, and Touch turns that movement into rotation and vertical velocities. Each
 * Kick call then applies damping to those velocities, eases the board toward its target X, and
 * reports when it is off-screen. FadeOn resets the board and lays out the menu bars through
 * AssetMgr, while FadeOff and Kill send those bars back.
 */
using UnityEngine;

public class AchievementScreen: MonoBehaviour
{
	public  AssetControlMgr		AssetMgr            = null;
	public  FEMaster 		    FEMasterScript	    = null;
	public  GameObject			surfBoard           = null;
	public  AudioClip			swipeAudioClip      = null;
	public  LayerMask			boardMask;
	
	public  Texture2D 			lockedTexture		= null;
	public  Texture2D			defaultTexture		= null;
		
	public  Texture2D[]			achievementTextures = null;

	public  GUIText				achievementName		= null;
	public  GUIText				achievementDescription = null;
	public  Achievements		achievements		= null;

	private Transform			surfBoardTransform	= null;

	private float				boardYRot;
	private float				boardTargetXPos		= 0f;
	private float				boardXPos;
	private float				boardYPos			= 0;
	private float 				boardZPos;
	

	private float				lastdist			= 0f;
	private bool				firstPinch			= true;
	private const float 		boardSpeed			= 5f;

	private bool				swipePlayed			= false;
	private bool				zoomingIn			= false;

	private float				firstX;
	private float				firstY;
	private float				boardRotVel			= 0f;
	private float				boardYVel			= 0f;
	
	public 	Vector2				debugVec2;
	public 	string				debugString;
	/// <summary>
	/// Scales the normalised touch deltas into the units that Touch compares against its swipe
	/// threshold of 50.
	/// </summary>
	public 	float				Multiplier			= 1500.0f;
	
	void Start()
	{	
		// Board and texts stay hidden until FadeOn shows them.
		surfBoard.active 				= false;
		achievementName.enabled 		= false;
		achievementDescription.enabled 	= false;
		
		if(!FEMasterScript)
		{   // Use this GameObjects FEMaster component
			var go = GameObject.FindWithTag("FEMaster");
			FEMasterScript = (FEMaster)go.GetComponent(typeof(FEMaster));
		}

		surfBoardTransform						= 	surfBoard.transform;		
		achievementName.material.color	= Color.black;
		achievementDescription.material.color = Color.black;
		
		SetBoardTexture();
	}

	void Update () 
	{
	}
	
	public int Tap(float x, float y, bool doubleclick)
	{
		if(!doubleclick)
		{	// Mark the current point
			firstX		= x;
			firstY		= y;		
			swipePlayed = false;
		}
		
		return AssetMgr.CheckButtons(x, y);
	}

	public void Touch(float x, float y)
	{
		// Example: firstX 0.10 and x 0.08 give deltaX 30, which adds 4.5 degrees per second to the
		// spin.
		float deltaX = (firstX - x)*Multiplier;
		firstX = x;

		boardRotVel += (deltaX) * 0.15f;

		// The anchor moves with each call, so the deltas are per call and not totals since the
		// tap.
		float deltaY = (firstY - y)*Multiplier;
		firstY = y;

		boardYVel -= (deltaY) * 0.0015f;

		// The sound plays once per drag because only Tap clears swipePlayed.
		if(Mathf.Abs(deltaX) + Mathf.Abs(deltaY) > 50 && !swipePlayed)
		{	// Play the swipe sound
			swipePlayed = true;
			FEMasterScript.PlaySound(swipeAudioClip);
		}
	}

	public void FadeOn()
	{
		boardRotVel 					= 0;
		boardYVel						= 0;
		boardYRot 						= Mathfx.ScreenX(90f);
		boardTargetXPos 				= 0f;
		// The board starts at x 6 with target 0, so Kick slides it in from the right.
		boardXPos 						= 6f;
		boardYPos 						= 0;
		// z -1 is the nearest end of the pinch zoom range.
		boardZPos 						= -1f;
		
		surfBoard.active				= true;
		achievementName.enabled			= true;
		achievementDescription.enabled	= true;		
		
		surfBoardTransform.position 	= new Vector3(boardXPos, boardYPos, boardZPos);		
		surfBoardTransform.rotation 	= Quaternion.Euler(0f, boardYRot, 0f);
		
		achievementName.text			= string.Empty;
		achievementDescription.text 	= string.Empty;
		
		AssetMgr.SetBackground(2);
		
		InitAssets();
	}
	
	public void FadeOff()
	{
		// -6 lies past the ±4 bounds that Kick checks, so Kick returns true once the board crosses
		// -4.
		boardTargetXPos = -6f;

		FadeOffAssets();
	}
	
	public void Kill()
	{
		// The board position is left as it is; only the bars and logo are sent back.
		FadeOffAssets();
	}
	
	public bool Kick()
	{
		// Pinching?
		float dTime	= Time.smoothDeltaTime;

		if (FEMasterScript.Pinching())
		{   // Board's zoom
			float dist		= FEMasterScript.GetPinchDistance();
			// A stored distance of 0 marks the first pinch frame, so the board does not jump
			// there. Example: lastdist 200 and dist 180 give difference 20, so z rises by 0.2
			// before the clamp.
			float difference= (lastdist == 0f) ? 0f : lastdist - dist;
			lastdist 		= dist;
			
			boardZPos 		+= difference*0.01f;
			boardZPos		= Mathf.Clamp(boardZPos, -3.25f, -1f);
			
			if(Mathf.Abs(difference) > 10)
			{   // Play the zoom sound
				// The first strong pinch plays the sound and records its direction. After that,
				// the sound plays only when the direction reverses.
				if(firstPinch)
				{
					firstPinch = false;
					if(difference > 0)
						zoomingIn = false;
					else
						zoomingIn = true;
					
					FEMasterScript.PlaySound(swipeAudioClip);
				}
				else if(zoomingIn)
				{
					if(difference > 0)
					{
						FEMasterScript.PlaySound(swipeAudioClip);
						zoomingIn = false;
					}
				}
				else
				{
					if(difference < 0)
					{
						FEMasterScript.PlaySound(swipeAudioClip);
						zoomingIn = true;
					}
				}
			}
		}
		else
		{   // Clear this stuff
			firstPinch 		= true;
			lastdist 		= 0f;
		}	

		// This closes a fixed share of the gap each frame. With dTime 0.02 it moves 10% of the
		// remaining distance.
		boardXPos 		+= (boardTargetXPos - boardXPos)*boardSpeed*dTime;
		boardYPos 		+= boardYVel*dTime;
		boardYPos		= Mathf.Clamp(boardYPos, -1, 1);

		boardYRot		+= boardRotVel*dTime;
		// Wraps the angle into (0, 360]. An exact 0 becomes 360.
		while(boardYRot >= 360)
			boardYRot -= 360;
		while(boardYRot <= 0)
			boardYRot += 360;

		// Example damping: dTime 0.02 keeps 98.2% of each velocity per frame.
		boardRotVel		*= (1f - 0.9f*dTime);
		boardYVel		*= (1f - 0.9f*dTime);

		surfBoardTransform.position 	= new Vector3(boardXPos, boardYPos, boardZPos);		
		surfBoardTransform.rotation 	= Quaternion.Euler(0f, boardYRot, 0f);
		
		bool killMe = false;
		// This also holds right after FadeOn, while the board is still beyond x 4 on its way in.
		if(boardXPos < -4f || boardXPos > 4f)
		{	// Kill it!
			surfBoard.active				= false;
			achievementName.enabled			= false;
			achievementDescription.enabled	= false;
			killMe = true;
		}
		else
		{
			surfBoard.active				= true;
			achievementName.enabled			= true;
			achievementDescription.enabled	= true;	
		}
		
		return killMe;
	}
	
	void InitAssets()
	{
		// Init back button
		int iter 				= 0;
		// Slot 0 is the back bar, slot 1 the next bar and slot 2 the title. Each bar starts
		// off-screen and moves to its target.
		AssetMgr.SetBarActive(iter, true);
		AssetMgr.SetBarPosition(iter, -2, -0.4f);
		AssetMgr.SetBarTargetPosition(iter, -0.8f, -0.4f);
		AssetMgr.SetFont(iter, 1);
		AssetMgr.SetRotation(iter, Vector3.zero);
		AssetMgr.SetGuiTexture(iter, 1);
		AssetMgr.SetColour(iter, Color.white);
		AssetMgr.SetMargin(iter, 120);
		AssetMgr.SetBarText(iter, Language.Translate("Back"));
		AssetMgr.SetBarWidth(iter, 256);
		AssetMgr.Start_Coroutine(iter);
		AssetMgr.SetTextOffset(iter, 5);
		AssetMgr.SetBarColour(iter, Color.black);
		
		// Init next button
		iter++;
		
		AssetMgr.SetBarActive(iter, true);
		AssetMgr.SetBarPosition(iter, 2, -0.4f);
		AssetMgr.SetBarTargetPosition(iter, 0.8f, -0.4f);
		AssetMgr.SetFont(iter, 1);
		AssetMgr.SetRotation(iter, Vector3.zero);
		AssetMgr.SetGuiTexture(iter, 1);
		AssetMgr.SetColour(iter, Color.black);
		AssetMgr.SetMargin(iter, 120);
		AssetMgr.SetBarText(iter, Language.Translate("Next"));
		AssetMgr.SetBarWidth(iter, 256);
		AssetMgr.Start_Coroutine(iter);
		AssetMgr.SetTextOffset(iter, -5);
		AssetMgr.SetBarColour(iter, Color.white);
		// Only the next bar gets change-on-tap.
		AssetMgr.SetChangeOnTap(iter, true);
			
		// Init title
		iter++;
		
		AssetMgr.SetBarActive(iter, true);
		AssetMgr.SetBarPosition(iter, 0f, 1.5f);
		AssetMgr.SetBarTargetPosition(iter, -0.15f, 0.4f);
		AssetMgr.SetFont(iter, 2);
		AssetMgr.SetRotation(iter, Vector3.zero);
		AssetMgr.SetGuiTexture(iter, 0);
		AssetMgr.SetColour(iter, Color.white);
		AssetMgr.SetMargin(iter, 30);
		AssetMgr.SetBarText(iter, Language.Translate("ACHIEVEMENTS"));
		AssetMgr.SetBarWidth(iter, 210);
		
		// Set the logo
		iter++;
		
		AssetMgr.SetLogoActive(true);
		AssetMgr.SetLogoSize(100, 80);
		AssetMgr.SetLogoPosition(-1.0f, 0.35f);
		AssetMgr.SetLogoTargetPosition(-0.4f, 0.35f);
	}
	
	void FadeOffAssets()
	{
		int iter 				= 0;

		// Resets slots 0 to 4, which covers the three bars set in InitAssets.
		while (iter < 5)
		{
			AssetMgr.UseStartPosition(iter);
			AssetMgr.Stop_Coroutine(iter);
			iter++;
		}
		
		// -1.0 matches the logo's starting position from InitAssets, so the logo slides back out.
		AssetMgr.SetLogoTargetPosition(-1.0f, 0.35f);
	}
	
	Vector2 GetBoardUVs(float x, float y)
	{	// Raycast the board and return the UVs
		Vector2 uvs 	= new Vector2(-1.0f, -1.0f);
		
		// Maps x and y from the range -0.5 to 0.5 onto a 480 by 320 screen. For example, (0, 0)
		// becomes pixel (240, 160).
		float ScreenXpos 	= (x + 0.5f) * 480; // maneuver to reverse 
		float ScreenYpos 	= (y + 0.5f) * 320; // x and y (-0.5, 0.5)

		Vector3 touch 		= new Vector3(	ScreenXpos, ScreenYpos, 0);
		Ray ray				= Camera.main.ScreenPointToRay(touch);		
		Debug.DrawRay(ray.origin, ray.direction * 10f, Color.yellow);
		
		RaycastHit[] hits 	= Physics.RaycastAll(	ray,
													10,
													boardMask.value);
		
		// (-1, -1) is returned when nothing on boardMask lies within 10 units.
		if (hits.Length > 0)
		{	// We hit it!
			uvs = hits[0].textureCoord;
		}

		return uvs;
	}
	
	void SetBoardTexture()
	{
	}
	
	Texture2D ResizeTexture(Texture2D originalTexture, int width, int height)
	{
		Texture2D newTexture = new Texture2D(width, height);

		for (int w = 0; w < width; w++)
		{
		    for (int h = 0; h < height; h++)
		    {
				// calculate relative position and match
				float relX		= ((float)w/(float)width);
				float relY		= ((float)h/(float)height);
				
				// Nearest-neighbour sampling. Example: a 256-wide source shrunk to 64 maps w 10 to
				// relX 0.15625 and source x 40. Because relX stays below 1, the index never
				// reaches the source width.
				int newX =  (int)(originalTexture.width*relX);
				int newY =  (int)(originalTexture.height*relY);
		    	newTexture.SetPixel(w, h, originalTexture.GetPixel(newX, newY));
	    	}
		}

		// Apply uploads the SetPixel changes so the new texture can be drawn.
		newTexture.Apply();

		return newTexture;
	}
			
	void BlendTexture(Texture2D dest, Texture2D source, int posX, int posY)
	{
		// A source that would pass the right or top edge leaves dest unchanged.
		if(posX + source.width > dest.width || posY + source.height > dest.height)
			return;

		for (int w = 0; w < source.width; w++)
		{
		    for (int h = 0; h < source.height; h++)
		    {
				Color destColor = dest.GetPixel(posX + w, posY + h);
				Color srcColor = source.GetPixel(w, h);
				
				// blend the source over the destination by its alpha
				Color newColor = Color.Lerp(destColor, srcColor, srcColor.a);
				
				dest.SetPixel(posX + w, posY + h, newColor);
	    	}
		}	
	}
}
