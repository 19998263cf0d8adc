/*
 * Scrolls main-menu background layers sideways: each frame Update wraps Time.time through
 * Mathf.Repeat and sets the local x of Sprites[2] to Sprites[5], so Sprites needs at least six
 * entries. Display forwards a show or hide flag to the DisplaySprite on each entry.
 */
using UnityEngine;

public class BackgroundMainMenu : MonoBehaviour
{
	
	public float rotation = 0;
	public float rotationWant = 0;
	public float rotationWant2 = 0;
	public Vector3 position = new Vector3(0, 0, 0);
	public Vector3 positionWant = new Vector3(0, 0, 0);
	public Vector3 positionWant2 = new Vector3(0, 0, 0);
	public GameObject[] Sprites;
	
	public float MovementWrap;
	public float MovementWrap2;
	public float MovementWrap3;
	public float MovementWrap4;
	
	public SpriteManager SM;
	
	
	
	void Start ()
	{
		
	}
	
	public void Display (bool disp)
	{
		// Positions are refreshed first, so the sprites appear in place.
		Update();
		for (int a=0; a<Sprites.Length; a ++)
		{
			
			DisplaySprite script = (DisplaySprite)Sprites[a].GetComponent(typeof(DisplaySprite));
			script.Display(disp);		
		}
	}

	void Update()
	{
	// At Time.time 50, 50 × 0.03 = 1.5 gives x = -0.5; x climbs from -2 towards 1, then jumps back
	// every 100 seconds.
	MovementWrap = Mathf.Repeat(Time.time * 0.03f, 3);
	MovementWrap2 = Mathf.Repeat(1f + Time.time * 0.01f, 4);
	MovementWrap3 = Mathf.Repeat(2f + Time.time * 0.02f, 4);
	MovementWrap4 = Mathf.Repeat(100f + Time.time * 0.05f, 4);

	Vector3 pos = Sprites[2].transform.localPosition;
	pos.x = MovementWrap - 2f;
	Sprites[2].transform.localPosition = pos;

	pos = Sprites[3].transform.localPosition;
	pos.x = MovementWrap2 - 2f;
	Sprites[3].transform.localPosition = pos;

	pos = Sprites[4].transform.localPosition;
	pos.x = MovementWrap3 - 2f;
	Sprites[4].transform.localPosition = pos;

	pos = Sprites[5].transform.localPosition;
	pos.x = MovementWrap4 - 2f;
	Sprites[5].transform.localPosition = pos;

	}
	
}
