/*
 * When the object is destroyed, spawns fx at its position with no rotation and destroys that copy
 * after timeBeforeEnd seconds.
 */
using WelreNo;
using System;
using UnityEngine;

public class PlayAnimationOnDestroy : MonoBehaviour
{
	public GameObject fx;
	public float timeBeforeEnd;

	private void OnDestroy()
	{
		GameObject effect = UnityEngine.Object.Instantiate(this.fx, base.transform.position, Quaternion.identity) as GameObject;
		UnityEngine.Object.Destroy(effect, this.timeBeforeEnd);
	}
}
