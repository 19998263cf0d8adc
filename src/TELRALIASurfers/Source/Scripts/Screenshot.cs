/*
 * Static screenshot entry point that checks whether it runs outside the editor.
 */
using UnityEngine;

public class Screenshot
{
	static public void CaptureScreenshot()
	{
		if(Application.isEditor == false)
		{
			
		}
	}

}
