// Stand-in of the SpriteManager plug-in (not its author's code): it keeps each sprite's size, texture coordinates,
// colour, draw layer and whether it shows; nothing is drawn. Texture coordinates are reckoned against the size of
// the manager's sheet (its material's texture).
using System.Collections.Generic;
using UnityEngine;

public class Sprite
{
	public GameObject client;
	public Vector2 lowerLeftUV;
	public Vector2 uvDimensions;
	public float width;
	public float height;
	public Color color = Color.white;
	public int drawLayer;
	public bool hidden;

	public void SetSizeXY(float width, float height)
	{
		this.width = width;
		this.height = height;
	}

	public void SetColor(Color color)
	{
		this.color = color;
	}

	public void SetDrawLayer(int layer)
	{
		drawLayer = layer;
	}

	public void Transform()
	{
	}
}

public class SpriteManager : MonoBehaviour
{
	public Material material;
	public List<Sprite> sprites = new List<Sprite>();

	Vector2 SheetSize()
	{
		Texture t = material != null ? material.mainTexture : null;
		return t != null ? new Vector2(t.width, t.height) : new Vector2(1024f, 1024f);
	}

	public Sprite AddSprite(GameObject client, float width, float height, int leftPixelX, int bottomPixelY, int pixelWidth, int pixelHeight, bool billboarded)
	{
		Sprite s = new Sprite();
		s.client = client;
		s.SetSizeXY(width, height);
		s.lowerLeftUV = PixelCoordToUVCoord(leftPixelX, bottomPixelY);
		s.uvDimensions = PixelSpaceToUVSpace(pixelWidth, pixelHeight);
		sprites.Add(s);
		return s;
	}

	public void RemoveSprite(Sprite sprite)
	{
		sprites.Remove(sprite);
	}

	public void ShowSprite(Sprite sprite)
	{
		sprite.hidden = false;
	}

	public void HideSprite(Sprite sprite)
	{
		sprite.hidden = true;
	}

	public Vector2 PixelCoordToUVCoord(int x, int y)
	{
		return PixelCoordToUVCoord(new Vector2(x, y));
	}

	public Vector2 PixelCoordToUVCoord(Vector2 xy)
	{
		Vector2 size = SheetSize();
		return new Vector2(xy.x / (size.x - 1f), 1f - xy.y / (size.y - 1f));
	}

	public Vector2 PixelSpaceToUVSpace(int x, int y)
	{
		Vector2 size = SheetSize();
		return new Vector2(x / size.x, y / size.y);
	}
}
