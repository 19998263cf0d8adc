using UnityEngine;

public class NPC : MonoBehaviour {
	public bool bigNPCs;

	/// <summary>
	/// Sets a uniform scale of 2 when big, or 1 otherwise, and records the choice in bigNPCs.
	/// </summary>
	public void SetBigNPCs (bool big) {
		bigNPCs = big;
		if (big) {
			transform.localScale = new Vector3(2f, 2f, 2f);
		} else {
			transform.localScale = new Vector3(1f, 1f, 1f);
		}
	}
}
