/*
 * Turns a cloud toward the camera around its vertical axis only and fades it with distance. Update
 * reads cloudMaterial and defaultColor, which InitialiseMaterial fills from the renderer.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
	public GameCamera gameCamera;
	
	public Material cloudMaterial;
	Color defaultColor;
	
	Transform thisTransform;
	
	// Use this for initialization
	void Start()
	{
		thisTransform = transform;
		if (!gameCamera)
		{
			GameObject camera = GameObject.FindWithTag("MainCamera");
			gameCamera = (GameCamera)camera.GetComponent(typeof(GameCamera));
		}
	}
	
	public void InitialiseMaterial()
	{
		MeshRenderer r = (MeshRenderer)gameObject.GetComponent(typeof(MeshRenderer));
		cloudMaterial = r.material;
		
		defaultColor = cloudMaterial.color;
	}
	
	// Update is called once per frame
	void Update()
	{
	
		Vector3 tiltAroundX = gameCamera.transform.position - thisTransform.position;
		tiltAroundX.x = 0;
		tiltAroundX.z = 0;
		
		thisTransform.LookAt(gameCamera.transform.position - tiltAroundX);
	
		
		float depth = (gameCamera.transform.position - thisTransform.position).magnitude;
		
		// Alpha falls linearly with distance: 250 units gives 0.75, and 1000 or more gives 0 or
		// below.
		defaultColor.a = 1.0f - ( depth / 1000 );
		cloudMaterial.color = defaultColor;
		
	}
}
