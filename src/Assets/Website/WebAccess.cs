/*
 * Empty Unity component; Start and Update contain no code.
 */
using UnityEngine;

public class WebAccess : MonoBehaviour {
	
	void Start () {
	}
	
	void Update () {
	
	}
}
