using UnityEngine;

public class ScrollUVs : MonoBehaviour 
{
	public Vector2 scrollRate = new Vector2(1.0f, 0.0f);
	public int materialIndex = 0;
	public Vector2 uRange = new Vector2(0.0f, 1.0f);
	public Vector2 vRange = new Vector2(0.0f, 1.0f);
	
    // Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		renderer.materials[materialIndex].mainTextureOffset = scrollRate * Time.time;	
	}
}
