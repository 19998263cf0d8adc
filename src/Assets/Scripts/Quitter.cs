using UnityEngine;



public class Quitter : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		#if !CUSTOM
		FlurryAnalytics.EndSession();
		Invoke("Quitit", 2.0f);
		#endif
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void Quitit()
	{
		System.Diagnostics.Process.GetCurrentProcess().Kill();
	}
}
