/// <summary>
/// Buttons on the game pad.
/// </summary>
public enum GamePadButton
{
	/// <summary>Start button (menu).</summary>
	Button_Start,
	
	/// <summary>Select (back).</summary>
	Button_Select,
	
	/// <summary>A button.</summary>
	Button_A,
	
	/// <summary>B button.</summary>
	Button_B,
	
	/// <summary>X button.</summary>
	Button_X,
	
	/// <summary>Y button.</summary>
	Button_Y,
	
	/// <summary>Right shoulder down.</summary>
	Button_RightDownShoulder,
	
	/// <summary>Left shoulder down.</summary>
	Button_LeftDownShoulder,
	
	/// <summary>Right shoulder up.</summary>
	Button_RightUpShoulder,
	
	/// <summary>Left shoulder up.</summary>
	Button_LeftUpShoulder,
	
	/// <summary>Right stick press.</summary>
	Button_RightStick,
	
	/// <summary>Left stick press.</summary>
	Button_LeftStick,
	
	/// <summary>DPad Up</summary>
	Button_DUp,
	
	/// <summary>DPad Down</summary>
	Button_DDown,
	
	/// <summary>DPad Left</summary>
	Button_DLeft,
	
	/// <summary>DPad right</summary>
	Button_DRight,

	/// <summary>Special controller button.</summary>
	Special_Controller_0
	
}
