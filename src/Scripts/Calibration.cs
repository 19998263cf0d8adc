/*
 * Shows a phone model that tilts to follow the device's measured gravity and, when the screen is
 * left, stores the latest accelerometer reading as the controller calibration. FadeOn reveals the
 * model and slides in a Calibrate button, an instruction line, a title and a logo through
 * AssetControlMgr. Kick reads Input.acceleration on each call and eases the model toward the
 * matching rotation. FadeOff sends the assets back and saves the reading through GameSave.
 */
using UnityEngine;

public class Calibration : MonoBehaviour
{
    public AssetControlMgr AssetMgr;

	public GameSave GS;
	
    // Reference to the iPhone gameobject
    public GameObject IPhone;
    private Transform IPhoneTransform;
	
	private Vector3 downwardDirection = new Vector3(0, -1, 0);
	private Vector3 gravityDirection;
	/// <summary>
	/// Overwritten by every Kick with the normalized acceleration, so the value saved in
	/// FadeOffAssets is the reading from the last Kick before it.
	/// </summary>
	private Vector3 controllerCalibration = new Vector3(0,0,-1);
	
	// The high number is the faster the calibration looks
	public float slerpSpeed = 5;
	
	// Use this for initialization
	void Start ()
	{
		// The model stays hidden until FadeOn.
		IPhone.SetActiveRecursively(false);
		IPhoneTransform = IPhone.transform;
		gravityDirection = new Vector3(0, -1, 0);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public int Tap(float x, float y, bool doubleclick)
	{
		// Returns the index of the bar that was hit, bar 0 being Calibrate; what a hit does is
		// left to the caller.
		return AssetMgr.CheckButtons(x, y);
	}
	
	public void FadeOn()
	{
		IPhone.SetActiveRecursively(true);
		
		InitAssets();
	}
	
	public void FadeOff()
	{
		FadeOffAssets();
	}
	
	public bool Kick()
	{	
		controllerCalibration = Input.acceleration;
		controllerCalibration.Normalize();

		// Device axes are remapped into the model's space. Lying flat face up, acceleration near
		// (0, 0, -1) gives (0, -1, 0), which already equals downwardDirection, so the target is
		// the identity rotation.
		gravityDirection.x = -Input.acceleration.y;
		gravityDirection.y = Input.acceleration.z;
		gravityDirection.z = Input.acceleration.x;
		gravityDirection.Normalize();
		
	    Quaternion Target = Quaternion.FromToRotation(gravityDirection, downwardDirection);
	    // With slerpSpeed 5 at 60 fps, each call covers about a twelfth of the remaining angle.
	    IPhoneTransform.rotation = Quaternion.Slerp(IPhoneTransform.rotation, Target, Time.deltaTime * slerpSpeed);

		// Reports whether the Calibrate button has reached its target.
		return AssetMgr.IsBarAtTarget(0);
	}
	
	// Assets
	void InitAssets()
	{
		int currentAsset = 0;
		
        // Calibrate Button
        AssetMgr.SetBarActive(currentAsset, true);                  // Activate Asset
        AssetMgr.SetBarPosition(currentAsset, 2f, -0.4f);                // Initial Position
        AssetMgr.SetBarTargetPosition(currentAsset, 0.7f, -0.4f);  // Final Position
        AssetMgr.SetFont(currentAsset, 1);                          // Font
        AssetMgr.SetRotation(currentAsset, Vector3.zero);               // Rotation
        AssetMgr.SetGuiTexture(currentAsset, 1);                    // Gui Texture		
        AssetMgr.SetColour(currentAsset, Color.black);              // Colour
        AssetMgr.SetMargin(currentAsset, 120f);                     // Margin 
        AssetMgr.SetBarText(currentAsset, Language.Translate("Calibrate")); // Text
        AssetMgr.SetBarWidth(currentAsset, 256f);                   // Width
		AssetMgr.Start_Coroutine(currentAsset);
		AssetMgr.SetTextOffset(currentAsset, -3.55f);
        AssetMgr.SetBarColour(currentAsset, Color.yellow);  

		currentAsset++;
		
		// Hold iPhone text
		AssetMgr.SetBarActive(currentAsset, true);                      // Activate Asset
		AssetMgr.SetBarPosition(currentAsset, 3f, -0.2f);               // Initial Position		
        // The instruction text's final y depends on the machine version: -0.274 for PHONE_4,
        // -0.244 otherwise.
        if( Mathfx.MachineVersion == (int)MachineVersion.PHONE_4 )
    		AssetMgr.SetBarTargetPosition(currentAsset, -0.0f, -0.274f);// Final Position
        else
            AssetMgr.SetBarTargetPosition(currentAsset, -0.0f, -0.244f);// Final Position 4s
		AssetMgr.SetFont(currentAsset, 3);                              // Font
		AssetMgr.SetRotation(currentAsset, Vector3.zero);               // Rotation
		AssetMgr.SetGuiTexture(currentAsset, 0);                        // Gui Texture		
		AssetMgr.SetColour(currentAsset, Color.black);                  // Colour
		AssetMgr.SetMargin(currentAsset, 30f);                          // Margin 
		AssetMgr.SetBarText(currentAsset, Language.Translate("Hold the device comfortably and tap Calibrate."));  // Text
		AssetMgr.SetBarWidth(currentAsset, 290f);                       // Width
        AssetMgr.SetBarColour(currentAsset, new Color(0.160f, 0.345f, 0.435f)); 
		AssetMgr.SetZ(currentAsset, 0f); 							        // Z Value
		currentAsset++;			
		
		// Calibrate Text
		AssetMgr.SetBarActive(currentAsset, true);                      // Activate Asset
		AssetMgr.SetBarPosition(currentAsset, 2, 0.4f);                 // Initial Position		
		AssetMgr.SetBarTargetPosition(currentAsset, 0.54f, 0.4f);       // Final Position
		AssetMgr.SetFont(currentAsset, 2);                              // Font
		AssetMgr.SetRotation(currentAsset, Vector3.zero);               // Rotation
		AssetMgr.SetGuiTexture(currentAsset, 1);                        // Gui Texture		
		AssetMgr.SetColour(currentAsset, Color.white);                  // Colour
		AssetMgr.SetMargin(currentAsset, 120f);                         // Margin 
		AssetMgr.SetBarText(currentAsset, Language.Translate("Calibrate Controller"));   // Text
		AssetMgr.SetBarWidth(currentAsset, 256f);                       // Width
		AssetMgr.Start_Coroutine(currentAsset);
		AssetMgr.SetTextOffset(currentAsset, -6.3f);                    // Change with letter
		AssetMgr.SetBarColour(currentAsset, Color.black);
		AssetMgr.SetAlignment(currentAsset, 1); 
		AssetMgr.SetZ(currentAsset, 0.3f); 		                        // Z Value
		currentAsset++;	

		
		//calibration
		AssetMgr.SetLogoActive(true);
		// The logo enters from x -1 to -0.4, and FadeOffAssets only moves its target back to -1.
		AssetMgr.SetLogoSize(100,80);
		AssetMgr.SetLogoPosition(-1, 0.35f);   	// Initial Position
		AssetMgr.SetLogoTargetPosition(-0.4f, 0.35f);    // Final Position
	}
	
	void FadeOffAssets()
	{
		for (int i = 0; i < 5; i++)
		{	
			AssetMgr.UseStartPosition(i);
			AssetMgr.Stop_Coroutine(i);
		}
		
		//calibration
		AssetMgr.SetLogoTargetPosition(-1, 0.35f);	

		// Saving happens on every FadeOff, not only after a Calibrate tap, and the model is then
		// hidden again.
		GS.SetControllerCalibration(controllerCalibration);
		IPhone.SetActiveRecursively(false);
	}
}
