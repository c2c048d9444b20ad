/*
 * Turns the turret body and head toward a target on each call, each by a Slerp with factor 10
 * times the frame time. At 60 frames per second that is about a sixth of the remaining angle.
 */
using UnityEngine;

public class Turet1Animation : MonoBehaviour 
{
	public GameObject head;
    public GameObject body;
   
    public void lookAt(Transform target) {
       Vector3 targetDir = target.position-body.transform.position;
       Quaternion toRotation = Quaternion.Slerp(body.transform.rotation,Quaternion.LookRotation(targetDir), 10 * Time.deltaTime);
       toRotation.x = 0f;
       toRotation.z = 0f;
       body.transform.rotation = toRotation;

       Vector3 targetDirBis = target.position-head.transform.position;
       Quaternion toRotationBis = Quaternion.Slerp(head.transform.rotation,Quaternion.LookRotation(targetDirBis), 10 * Time.deltaTime);
       toRotation.y = 0f;
       toRotation.z = 0f;
       head.transform.rotation = toRotationBis;
    }
	
}
