/*
 * Once at Start, in debug builds, logs a skinned mesh's bone, bindpose and bone-weight counts,
 * then each bone name, each bindpose matrix and each vertex's four weights.
 */
using UnityEngine;

public class DebugBindposes : MonoBehaviour {
	
	// Use this for initialization
	void Start ()
	{
		SkinnedMeshRenderer smr = (SkinnedMeshRenderer)gameObject.GetComponent(typeof(SkinnedMeshRenderer));
		
		// Each message is gated separately by Debug.isDebugBuild, so release builds print nothing,
		// though the loops still run.
		if(Debug.isDebugBuild)
			Debug.Log(smr.name + ", bones: " + smr.bones.Length);
		if(Debug.isDebugBuild)
			Debug.Log(smr.sharedMesh.name + ", bindposes: " + smr.sharedMesh.bindposes.Length);
		if(Debug.isDebugBuild)
			Debug.Log(smr.sharedMesh.name + ", boneweights: " + smr.sharedMesh.boneWeights.Length);
		
		for(int i=0; i<smr.bones.Length; i++)
		{
			if(Debug.isDebugBuild)
				Debug.Log("Bone " + i + ": " + smr.bones[i].name);
		}
		
		for(int i=0; i<smr.sharedMesh.bindposes.Length; i++)
		{
			if(Debug.isDebugBuild)
				Debug.Log("Bindpose " + i + ": " + smr.sharedMesh.bindposes[i].ToString());
		}
		
		for(int i=0; i<smr.sharedMesh.boneWeights.Length; i++)
		{
			// Only the four weight values are printed, not the bone indices they refer to.
			if(Debug.isDebugBuild)
				Debug.Log("Boneweights " + i + ": " + 
						smr.sharedMesh.boneWeights[i].weight0 + ", " +
						smr.sharedMesh.boneWeights[i].weight1 + ", " +
						smr.sharedMesh.boneWeights[i].weight2 + ", " +
						smr.sharedMesh.boneWeights[i].weight3);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
