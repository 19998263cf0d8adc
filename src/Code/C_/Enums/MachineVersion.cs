/// <summary>
/// Values of Mathfx.MachineVersion.
/// </summary>
public enum MachineVersion
{
	/// <summary>iPhone 4 class screen (960 or 1136 wide).</summary>
	PHONE_4 = 2
}
