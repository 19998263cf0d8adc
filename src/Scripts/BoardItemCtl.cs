using UnityEngine;

public class BoardItemCtl : MonoBehaviour
{
	public GUITexture shadow;
	
	bool slow;
	
	// Use this for initialization
	void Start ()
	{
		slow = false;
		slow = true;
		shadow.enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
    {
	}

	// Sets the size of this object
	public void SetSize(float x, float y)
	{
		// Modify the size of the guitexture
		Rect b = this.guiTexture.pixelInset;
		b.width = x;
		b.height = y;
		this.guiTexture.pixelInset = b;
		shadow.guiTexture.pixelInset = b;
	}
	
	public void SetTexture(Texture t)
	{
		guiTexture.texture = t;
		shadow.guiTexture.texture = t;
	}
	
	// Sets the position of this object
	public void SetPos(float x, float y)
	{
		
		// Modify the size of the guitexture
		Rect b = this.guiTexture.pixelInset;
		b.x = x - b.width / 2;
		b.y = y - b.height / 2;
		
		guiTexture.pixelInset = b;
		
		Vector3 pos = new Vector3(x, y, 0);
		Vector3 center = new Vector3(240, 160, 0);
		float d = Vector3.Distance(pos, center);
		
		if (slow == true)
		{
			if (d < 310)
			{
				gameObject.active = true;
				d = 1 - d / 148f;
				d = Mathf.Clamp(d, 0.1f, 0.5f);
				this.guiTexture.color = new Color(0.5f, 0.5f, 0.5f, d);
			}
			else
				gameObject.active = false;
		}
		else
		{
			b.y -= 8;
			b.x += 8;
			shadow.guiTexture.pixelInset = b;
			
			if (d < 310)
			{
				gameObject.SetActiveRecursively(true);
				d = 1 - d / 148f;
				d = Mathf.Clamp(d, 0.1f, 0.5f);
				guiTexture.color = new Color(0.5f, 0.5f, 0.5f, d);
				d = Mathf.Clamp((d - 0.2f), 0.0001f, 0.1f);
				shadow.guiTexture.color = new Color(0.1f, 0.1f, 0.1f, d);
			}
			else
				gameObject.SetActiveRecursively(false);
		}
	}
}
