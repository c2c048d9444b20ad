/*
 * Points the object's forward axis along the main camera's up direction each frame, updating only
 * while its renderer is visible.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {
	
	void Update ()
	{
	    transform.LookAt(transform.position + Camera.mainCamera.transform.up);
	}

	//executed when object is visible
	void OnBecameVisible()
	{
    	enabled = true;
	}

	void OnBecameInvisible()
	{
		enabled = false;
	}

}
