/*
 * Keeps the object's forward axis on world up and turns its up axis away from the main camera,
 * updating only while visible.
 */
using UnityEngine;


public class BillboardAxis : MonoBehaviour {

	void Update ()
	{
	    transform.LookAt(transform.position + Vector3.up, transform.position - Camera.mainCamera.transform.position);
	}
	
	void OnBecameVisible()
	{
    	enabled = true;
	}

	void OnBecameInvisible()
	{
		enabled = false;
	}
}
