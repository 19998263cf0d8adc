/*
 * If a SkinnedMeshRenderer is present, Start walks its shared mesh's UVs, tracking the lowest x
 * and y with each starting at 1; otherwise it returns at once.
 */
using UnityEngine;

public class FixUVs : MonoBehaviour
{

	void Start()
	{
		SkinnedMeshRenderer smr = (SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer));
		if(!smr)
			return;
		
		Vector2 max = new Vector2(1,1);
		for(int i=0; i<smr.sharedMesh.uv.Length; i++)
		{
			if(smr.sharedMesh.uv[i].x < max.x)
				max.x = smr.sharedMesh.uv[i].x;
			
			if(smr.sharedMesh.uv[i].y < max.y)
				max.y = smr.sharedMesh.uv[i].y;
		}
	}
	
	void Update()
	{
	}
	
}
