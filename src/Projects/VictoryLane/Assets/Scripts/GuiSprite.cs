using UnityEngine;

public class GuiSprite : MonoBehaviour
{
	SpriteManager SM;	
	public string ImageName;
	public Color Col = Color.grey;
	SheetPListParser ImageParser;
	public bool IsActive;
	public int Layer;
	Sprite sprite;
	
	Vector2 PixelDimensions;
	
	
	// Use this for initialization
	void Awake ()
	{
	}
	
	// Use this for initialization
	void  Start ()
	{
		GameObject go = GameObject.FindGameObjectWithTag("GuiController");
		SM = (SpriteManager)go.GetComponent(typeof(SpriteManager));
		ImageParser = (SheetPListParser)go.GetComponent(typeof(SheetPListParser));
		
		Rect r = ImageParser.FindImage(ImageName);
		
		sprite = SM.AddSprite(gameObject,
			(int)r.width, (int)r.height,
			(int)r.x, (int)(r.y + (r.height-1)), // notice!!! the y coord has to be adjusted because we are going down from the top, not up from the bottom!
			(int)r.width, (int)r.height,
			false);
		
		PixelDimensions = new Vector2(r.width, r.height);
		
		sprite.SetColor(Col);
		
		IsActive = true;
		
		SetActive(true);
	}
	
	public void SetActive(bool _active)
	{
		if (IsActive != _active)
		{
			if (_active == true)
			{
				SM.ShowSprite(sprite);
			}
			else
			{
				SM.HideSprite(sprite);
			}
		}
		
		IsActive = _active;
	}
	
	public void SetColour(Color _col)
	{
		sprite.SetColor(_col);
	}
	
	public void SetImage(string _image)
	{
		Rect r = ImageParser.FindImage(_image);

		sprite.lowerLeftUV = SM.PixelCoordToUVCoord((int)r.x, (int)(r.y + (r.height-1)));
		sprite.uvDimensions = SM.PixelSpaceToUVSpace((int)r.width, (int)r.height);
		sprite.SetSizeXY((int)r.width, (int)r.height);
		
		PixelDimensions = new Vector2(r.width, r.height);
	}
	
	public void SetPixelWH(float _w, float _h)
	{
		sprite.SetSizeXY((int)_w, (int)_h);
		PixelDimensions = new Vector2(_w, _h);
	}
	
	public Vector2 GetPixelWH()
	{
		return PixelDimensions;
	}
	
	// Update is called once per frame
	void  Update ()
	{
		
	}
}
