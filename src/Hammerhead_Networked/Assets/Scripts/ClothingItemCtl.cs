/*
 * Drives one GUITexture tile for a clothing item plus a second "shadow" GUITexture that mirrors
 * its size and texture. SetPos centres the tile on the given point, then shows or hides it and
 * sets its alpha by its distance from the screen centre. In non-slow mode it also offsets and
 * tints the shadow. Start must run before SetPos, because it sets slow and computes the MaxDist
 * and MinDist bounds that SetPos compares against.
 */
using UnityEngine;

public class ClothingItemCtl : MonoBehaviour {
	
	public GUITexture	shadow;
	private  bool 		slow; 	//is this the low quality version
	private float 		MaxDist;
	private float 		MinDist;
	
	// Use this for initialization
	void Start () {
		
		slow = false;
		
		//low end devices = no shadow
		if(iPhoneSettings.generation == iPhoneGeneration.iPhone ||
		  iPhoneSettings.generation == iPhoneGeneration.iPhone3G ||
		  iPhoneSettings.generation == iPhoneGeneration.iPodTouch1Gen){	
					
			slow = true;
			shadow.enabled = false;
		}
		slow = true;
		shadow.enabled = false;
		
		// MaxDist bounds the vertical distance from screen centre and MinDist bounds how far left
		// of centre the tile may sit; both go through Mathfx.ScreenX.
		MaxDist = Mathfx.ScreenX(310);
		MinDist = Mathfx.ScreenX(-60);
		
	}
	
	// Update is called once per frame
	void Update () {
		
		
		
	}
	
	public void SetSize(float x, float y){
		
		Rect r = guiTexture.pixelInset;
		
		r.width = x;
		r.height = y;
		
		guiTexture.pixelInset = r;
		shadow.guiTexture.pixelInset = r;
		
		
	}
	
	public void SetTexture(Texture t){
		guiTexture.texture = t;
		shadow.guiTexture.texture = t;
	}
	
	/// <summary>
	/// x and y are the tile's centre: with width 100 and x 300, the inset's left edge becomes 250.
	/// </summary>
	public void SetPos(float x , float y){
		
		Rect r = guiTexture.pixelInset;
		
		r.x = x - (r.width/2);
		r.y = y - (r.height/2);
		
		guiTexture.pixelInset = r;
		
		Vector3 selectedPos = new Vector3(x,y,0);
		Vector3 scenterPos = new Vector3(Screen.width/2, Screen.height/2, 0);
		float 	finalAlpha;
		float _distY = Mathf.Abs(selectedPos.y - scenterPos.y);
		float _distX = (selectedPos.x - scenterPos.x);
		
		if(slow == true){
			
			
			
			// Visible only inside the vertical band and not too far left; right of centre alpha
			// starts at 1, left of it it is 1 - |dx|/60, so dx -45 gives 0.25 and dx -30 gives
			// 0.5, and the clamp caps everything at 0.5.
			if(_distY < MaxDist && _distX >= MinDist ){
				gameObject.active = true;
				
				if(_distX < 0)
					finalAlpha = 1 - (Mathf.Abs(_distX) / (60));
				else
					finalAlpha = 1;
			
				
				finalAlpha = Mathf.Clamp(finalAlpha, 0f, 0.5f);
			
				guiTexture.color = new Color(.5f, .5f, .5f, finalAlpha);
		
			}else
				gameObject.active = false;
		}
		else{
			// The shadow reuses the tile's rect shifted by 8 px on each axis.
			r.y -= 8;
			r.x += 8;
		
			shadow.guiTexture.pixelInset = r;
		

		
			if(_distY < MaxDist && _distX >= MinDist){
				gameObject.SetActiveRecursively(true);						
			
				if(_distX < 0)
					finalAlpha = 1 - (Mathf.Abs(_distX) / (60));
				else
					finalAlpha = 1;
				
				// The lower clamp of 0.1 keeps the tile faintly visible at the left edge of the
				// band, and halving gives the shadow an alpha between 0.05 and 0.25.
				finalAlpha = Mathf.Clamp(finalAlpha, 0.1f, 0.5f);
			
				guiTexture.color = new Color(.5f, .5f, .5f, finalAlpha);
			
				finalAlpha = finalAlpha / 2;
			
				shadow.guiTexture.color = new Color(.1f, .1f, .1f, finalAlpha);
		
			}else
				gameObject.SetActiveRecursively(false);
		}
	}
	
}
