/*
 * Each LateUpdate, after all Update calls, copies the target's world position and rotation onto
 * this object, and flips rootNode's y scale when this object's local x scale is exactly -1.
 */
using UnityEngine;

public class Constrain : MonoBehaviour
{
	public Transform constrainTransform;
    public Transform rootNode;
	
	private Transform thisTransform;
	
	void Start()
	{
		thisTransform = transform;
	}
	
	void LateUpdate()
	{
		thisTransform.position = constrainTransform.position;
		thisTransform.rotation = constrainTransform.rotation;
        if(thisTransform.localScale.x == -1)
        {
            this.rootNode.localScale = new Vector3(1, -1, 1);
        }
	}
}
