using UnityEngine;

public class PixelTest : MonoBehaviour {

	public Texture2D initializeThingy;
	private Vector3 sizeThing;
	public Color testColor;
	public Material testMaterial;

	// Use this for initialization
	void Start () {
		testColor = initializeThingy.GetPixel(0,31);

		testMaterial.SetColor("_Tint",testColor);
		testMaterial.SetColor("_Color",testColor);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
