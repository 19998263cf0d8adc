/*
 * Sleeps the main thread throttle milliseconds each frame, only in the editor.
 */
using UnityEngine;
using System.Threading;

public class CpuThrottle : MonoBehaviour
{
	
	public int throttle = 15;
	
	void Start()
	{
	}
	
	void Update()
	{
		if(Application.isEditor) {
            Thread.Sleep(throttle);
		}
	}
	
}
