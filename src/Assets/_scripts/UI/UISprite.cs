/*
 * Builds a sprite through a SpriteManager from a named region of a sprite sheet, looked up by the
 * SheetPListParser on the "UI" tagged object, then changes its image, colour, size, position and
 * visibility. Start fills sprite, SM and ImageParser, so the other methods only work after Start.
 * The bestratio scale factor comes from the screen size, and the AndroidAspectScale and TopLeft
 * modes and SetBarSize all use it. Update moves the sprite each frame only while disp is true.
 */
using UnityEngine;

public class UISprite : MonoBehaviour {
	public Sprite sprite;
	public SpriteManager SM;
	public int PixelLeft = 0;
	public int PixelBottom = 0;
	public int PixelWidth = 0;
	public int PixelHeight = 0;
	public Color Col = Color.white;
	public int layer;
	public bool iPadHalfSize;
	public bool AndroidAspectScale;
	
	public bool TopLeft;
	
	public string ImageName;
	public string IPadImageName;
	
	public SheetPListParser ImageParser;
	
	Vector3 localPos;
	
 	public bool disp;
	
	void Start(){
		
		// get ratio of available space, to gamespace.
		xratio = Screen.width	/ 1024.0f;
		yratio = Screen.height	/ 768.0f;
		// bestratio is the smaller of the two ratios. On 1280x720 the ratios are 1.25 and 0.9375,
		// so bestratio is 0.9375. On 2048x1536 both ratios are 2.
		bestratio = xratio;
		if( yratio < xratio )
			bestratio = yratio;
		
		GameObject go = GameObject.FindWithTag("UI");
		
		ImageParser = (SheetPListParser)go.GetComponent(typeof(SheetPListParser));
		
		GameObject go2 = GameObject.FindWithTag("SpriteManager");
		SM = (SpriteManager)go2.GetComponent(typeof(SpriteManager));
		
		Mathfx.SetupMachine();
		
		
		string IName = ImageName;
		Rect imageRect = ImageParser.FindImage(IName);
		
		if( AndroidAspectScale )
		{
			float width = imageRect.width;
			float height = imageRect.height;
			
			width*=bestratio;
			height*=bestratio;
			
			// The drawn size is scaled by bestratio and cut to whole pixels, while the sheet
			// region stays unscaled. The region corner is passed as y + height.
			sprite = SM.AddSprite( this.gameObject, (float)(int)width, (float)(int)height,
															 (int)imageRect.x,  (int)(imageRect.y+imageRect.height), 
															 (int)imageRect.width, (int)imageRect.height, false);
			// This mode stores the unscaled size, while the TopLeft branch stores the scaled one.
			PixelDimensions = new Vector2( imageRect.width, imageRect.height );
		}
		else if( TopLeft )
		{
			float width = imageRect.width;
			float height = imageRect.height;
			
			width*=bestratio;
			height*=bestratio;
			
			sprite = SM.AddSprite( this.gameObject, (float)(int)width, (float)(int)height,
															 (int)imageRect.x,  (int)(imageRect.y+imageRect.height), 
															 (int)imageRect.width, (int)imageRect.height, false);
			PixelDimensions = new Vector2( width, height );
			// On 1024x768 with a 200x100 sprite, x = -(512 - 100) = -412 and y = 384 - 5 - 50 =
			// 329. That puts the sprite's corner at the top left, 5 pixels below the top edge.
			transform.localPosition = new Vector3( -(Screen.width/2f - width/2), Screen.height/2f-5 - height/2, 10); // place it in the top left corner
		}
		else
		{
			sprite = SM.AddSprite( this.gameObject, (float)(int)imageRect.width, (float)(int)imageRect.height,
															 (int)imageRect.x,  (int)(imageRect.y+imageRect.height), 
															 (int)imageRect.width, (int)imageRect.height, false);
			PixelDimensions = new Vector2( imageRect.width, imageRect.height );
		}
		
		
		
		sprite.SetDrawLayer( layer );
		sprite.SetColor(Col);
		
		// Stored after any positioning, because SetBarSize measures its shift from this point.
		localPos = transform.localPosition;
		
		disp = true;
	}
	
	public void SetImage(string ImageName){
		Rect imageRect = ImageParser.FindImage(ImageName);
		sprite.lowerLeftUV = SM.PixelCoordToUVCoord( (int)imageRect.x, (int)(imageRect.y+(imageRect.height-1)) );
		sprite.uvDimensions = SM.PixelSpaceToUVSpace( (int)imageRect.width, (int)imageRect.height );
		// The size is reset to the unscaled region size, even for sprites that Start scaled by
		// bestratio.
		sprite.SetSizeXY((int)imageRect.width, (int)imageRect.height);
		
		PixelDimensions = new Vector2( imageRect.width, imageRect.height );
	}

	public void Display(bool display){
		disp = display;
		if( display )
			SM.ShowSprite(sprite);
		else
			SM.HideSprite(sprite);
	}
	
	/// <summary>
	/// A hidden sprite is not transformed, so it does not follow its object until Display(true).
	/// </summary>
	void Update(){
		if( disp )
			sprite.Transform();
	}
	
	public void SetUV(Vector2 v)
	{
		sprite.lowerLeftUV = SM.PixelCoordToUVCoord(v);
	}
	
	public void SetUV(Rect r)
	{
		sprite.lowerLeftUV = SM.PixelCoordToUVCoord(new Vector2(r.x, r.y+(r.height-1) ));
	}
	
	public void SetOffset(float x, float y)
	{
		transform.localPosition = new Vector3(x, y, 0);
	}
	
	public void SetColor(Color col)
	{
		sprite.SetColor(col);
	}
	
	public void SetPos(Vector3 _pos){
		localPos = _pos;
		transform.localPosition = localPos;
	}
	
	/// <summary>
	/// PixelWidth and PixelHeight come from the inspector, not from the image. For example, with
	/// PixelWidth 200, bestratio 1 and v 0.5, new_w is 100 and x shifts left by 50, so the left
	/// edge stays put. Values above 1 are capped and negative values give zero width.
	/// </summary>
	public void SetBarSize(float v){ //should be between 0 and 1
		if(v > 1){
			v = 1;
		}
		
		float new_w = PixelWidth * v;
		new_w*=bestratio;
		
		if(v<0){
			new_w = 0;
		}
		
		Vector3 new_pos = localPos;
		new_pos.x = (localPos.x*bestratio) - ((PixelWidth*bestratio)/2 - new_w/2);
		
		transform.localPosition = new_pos;
		sprite.SetSizeXY(new_w, PixelHeight*bestratio);
	}
	
	public void SetPixelWH(float _w, float _h){
		// The sprite size is cut to whole pixels, but PixelDimensions keeps the exact values.
		sprite.SetSizeXY((int)_w, (int)_h);
		PixelDimensions = new Vector2( _w, _h );
	}
	
	public Vector2 GetPixelWH(){
		return PixelDimensions;
	}
	
	public void RemoveSprite(){
		SM.RemoveSprite(sprite);
	}

	
	// get ratio of available space, to gamespace.
	public Vector2	PixelDimensions;
	/// <summary>
	/// These are filled in Start and stay at 0 until it runs.
	/// </summary>
	public float	xratio, yratio, bestratio;
}
