/*
 * Shows the platform build name in a GUIText label on start; a GameVersion value not listed leaves
 * the label text as it was.
 */
using UnityEngine;

public class Version :  MonoBehaviour
{
	public GUIText tx;

	void Start ()
	{
		switch(Interface.Version)
		{
		case Interface.GameVersion.VERIZON:
			tx.text = "VERIZON ";
			break;
			
		case Interface.GameVersion.ANDROID:
			tx.text = "ANDROID ";
			break;
			
		case Interface.GameVersion.IOS:
			tx.text = "IOS ";
			break;

		case Interface.GameVersion.SE:
			tx.text = "SE ";
			break;

		case Interface.GameVersion.SEFREE:
			tx.text = "SE FREE ";
			break;
		}
	}
}
