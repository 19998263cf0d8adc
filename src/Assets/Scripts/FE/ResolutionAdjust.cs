/*
 * Rescales this object's GUITexture pixel inset, transform position and local scale from a fixed
 * design resolution to the current screen. ResAdjust computes a per-axis ratio against 480x320 or
 * 1024x768, and each enabled flag multiplies the current values by these ratios or by the smaller
 * of the two. Start runs it once unless DontAdjust is set. Every branch multiplies existing
 * values, so calling ResAdjust again, or enabling several flags that touch the same property,
 * compounds the scaling.
 */
using UnityEngine;

public class ResolutionAdjust : MonoBehaviour {

	public bool iPadBodge1;
	public bool iPadBodge2;
	public bool DontAdjust;
	
	public bool UseIphoneAsDefaultRes;
	public bool ScaleGuiTexture;
	public bool ScaleGuiTextureAspect;

	public bool JoypadScaleGuiTextureAspect;

	public bool iPadScaleYSquish;
	public bool TabletMode;

	/// <summary>
	/// Cached at the start of ResAdjust; it stays null until that method has run.
	/// </summary>
	Transform thisTransform;

	public Vector3 iPadOffset = Vector3.zero;
	public float ipadyratio = 1.0f;

	public bool AdjustPosition;
	public bool AdjustLocalPosition;
	public bool AdjustGuiTexturePosition;
	public bool AdjustScale;

	public bool AdjustLocalPositionAspect;
	public bool AdjustScaleAspect;
	public bool AdjustSpriteSize;
	
	public bool ScaleXOnly;
	public bool ScaleYOnly;

	// Use this for initialization
	void Start () {

		if( DontAdjust==false)
		{
			
			ResAdjust();


		}


	}

	public void ResAdjust()
	{
		// first store the items transform in a class var
		thisTransform = this.gameObject.transform;
		
		// Per-axis factors against a 480x320 base; on a 960x640 screen both come out as 2.
		float ratiox = ((float)Screen.width/480.0f);
		float ratioy = ((float)Screen.height/320.0f);
		
		// With the 1024x768 base instead, a 2048x1536 screen gives 2 on each axis.
		if(UseIphoneAsDefaultRes==false)		// ipad defaults
		{
			ratiox = ((float)Screen.width/1024.0f);
			ratioy = ((float)Screen.height/768.0f);
		}


		
		// Stretches the inset on each axis independently, so the image's aspect follows the
		// screen's aspect.
		if( ScaleGuiTexture )
		{
			GUITexture guitex = (GUITexture)this.gameObject.GetComponent(typeof(GUITexture));
			
			Rect guirect = guitex.pixelInset;
			
			guirect.x = guirect.x*ratiox;
			guirect.y = guirect.y*ratioy;
			guirect.width = guirect.width*ratiox;
			guirect.height = guirect.height*ratioy;
			
			guitex.pixelInset = guirect;
		}
		

		
		if( AdjustGuiTexturePosition)
		{
			GUITexture guitex = (GUITexture)this.gameObject.GetComponent(typeof(GUITexture));

			float correctratio = ratiox;
			// Taking the smaller ratio keeps the content within both screen dimensions; with a
			// 1136x640 screen on the 480x320 base, ratiox is about 2.37 and ratioy is 2, so 2 is
			// used.
			if(ratioy<ratiox)
				correctratio=ratioy;
			
			Rect guirect = guitex.pixelInset;
			
			guirect.x = guirect.x*ratiox;
			guirect.y = guirect.y*ratioy;
			
			guitex.pixelInset = guirect;
		}
		
		if(JoypadScaleGuiTextureAspect)
		{
			// This branch keeps the texture pinned at a fixed pixel distance from the right edge
			// of the screen instead of scaling its x position.
			if( TabletMode &&  Mathfx.MachineVersion==1)
			{
				GUITexture guitex = (GUITexture)this.gameObject.GetComponent(typeof(GUITexture));
				
				float correctratio = ratiox;
				if(ratioy<ratiox)
				correctratio=ratioy;
			
				Rect guirect = guitex.pixelInset;
				
				float orix = guirect.x+(guirect.width/2.0f);
				float oriy = guirect.y+(guirect.height/2.0f);
				
				// fixed offset from right side of screen original image on iphone
				float fixedOffset = 480.0f-(guirect.x+128.0f);
			
				guirect.width = guirect.width*correctratio;
				guirect.height = guirect.height*correctratio;
				
				// Continuing that case with ratio 2, the width becomes 256 and x becomes
				// Screen.width minus 308.
				guirect.x = Screen.width - (fixedOffset + guirect.width);

				guirect.y = guirect.y*correctratio;
				
				guitex.pixelInset = guirect;
			}
			else 
			{
				GUITexture guitex = (GUITexture)this.gameObject.GetComponent(typeof(GUITexture));
			
				float correctratio = ratiox;
				if(ratioy<ratiox)
					correctratio=ratioy;
				
				Rect guirect = guitex.pixelInset;
				
				guirect.x = guirect.x*ratiox;
				guirect.y = guirect.y*ratioy;
				guirect.width = guirect.width*correctratio;
				guirect.height = guirect.height*correctratio;
			
				guitex.pixelInset = guirect;
			}
		}
		
		
		// All four inset values use the single smaller ratio, so the image keeps its proportions.
		if( ScaleGuiTextureAspect)
		{
			if( TabletMode &&  Mathfx.MachineVersion==1)
			{
				GUITexture guitex = (GUITexture)this.gameObject.GetComponent(typeof(GUITexture));

				float correctratio = ratiox;
				if(ratioy<ratiox)
				correctratio=ratioy;
			
				Rect guirect = guitex.pixelInset;
				
				guirect.x = guirect.x*correctratio;
				guirect.y = guirect.y*correctratio;
				guirect.width = guirect.width*correctratio;
				guirect.height = guirect.height*correctratio;
				
				guitex.pixelInset = guirect;
			}
			else 
			{
				GUITexture guitex = (GUITexture)this.gameObject.GetComponent(typeof(GUITexture));
			
				float correctratio = ratiox;
				if(ratioy<ratiox)
					correctratio=ratioy;
				
				Rect guirect = guitex.pixelInset;
				
				guirect.x = guirect.x*correctratio;
				guirect.y = guirect.y*correctratio;
				guirect.width = guirect.width*correctratio;
				guirect.height = guirect.height*correctratio;
			
				guitex.pixelInset = guirect;
			}
		}
		
		
		if( AdjustPosition)
		{
			// This is the world-space position, while the branch below scales the local position;
			// enabling both scales the object twice.
			Vector3 pos = thisTransform.position;
			
			pos.x = pos.x*ratiox;
			pos.y = pos.y*ratioy;
			
			thisTransform.position = pos;
		}
		
		if( AdjustLocalPosition)
		{
			Vector3 pos = thisTransform.localPosition;
			
			pos.x = pos.x*ratiox;
			pos.y = pos.y*ratioy;
			
			thisTransform.localPosition = pos;
		}
		
		if( AdjustScale)
		{
			Vector3 scl = thisTransform.localScale;
			
			scl.x = scl.x*ratiox;
			scl.y = scl.y*ratioy;
			
			thisTransform.localScale = scl;
		}
		
		
		// Uniform scaling of the local position keeps the object's offsets in proportion to each
		// other.
		if( AdjustLocalPositionAspect)
		{
			float correctratio = ratiox;
			if(ratioy<ratiox)
				correctratio=ratioy;
			
			Vector3 pos = thisTransform.localPosition;
			
			pos.x = pos.x*correctratio;
			pos.y = pos.y*correctratio;
			
			thisTransform.localPosition = pos;
		}
		
		if( AdjustScaleAspect)
		{
			float correctratio = ratiox;
			if(ratioy<ratiox)
				correctratio=ratioy;
			
			Vector3 scl = thisTransform.localScale;
			
			scl.x = scl.x*correctratio;
			scl.y = scl.y*correctratio;
			
			thisTransform.localScale = scl;
		}
		
		
		// If AdjustScale or AdjustScaleAspect is also set, x has already been scaled, so this
		// multiplies it a second time.
		if(ScaleXOnly)
		{
			Vector3 scl = thisTransform.localScale;
			
			scl.x = scl.x*ratiox;
			
			thisTransform.localScale = scl;
		}


	}

	// Update is called once per frame
	void Update () {
	
	}
}
