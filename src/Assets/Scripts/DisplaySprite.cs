/*
 * On Awake, registers a sprite with SpriteManager, sized WorldSize times scale, sets its layer and
 * colour, and leaves it hidden.
 */
using UnityEngine;

public class DisplaySprite : MonoBehaviour
{
	
	public Sprite sprite;
	public SpriteManager SM;
	public Vector2 WorldSize;
	public int PixelLeft;
	public int PixelBottom;
	public int PixelWidth;
	public int PixelHeight;
	public float scale = 1.0f;
	public Color Col = Color.white;
	public int layer = 0;
	public bool disp = false;
	
	void Awake()
	{
		// Passes the top edge, PixelBottom + PixelHeight; for example, 0 and 32 give 32.
		sprite = SM.AddSprite(gameObject, WorldSize.x * scale, WorldSize.y * scale, PixelLeft, PixelBottom + PixelHeight, PixelWidth, PixelHeight, false);
		sprite.SetDrawLayer(layer);
		sprite.SetColor(Col);
		Display(false);
		SM.HideSprite(sprite);
	}
	
	public void Display(bool display)
	{
	}
	
	void Update()
	{
	}
}
