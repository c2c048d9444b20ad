/*
 * When the object is destroyed, spawns fx at its position, multiplies the copy's scale by scale,
 * and destroys the copy after timeBeforeEnd seconds.
 */
using WelreNo;
using System;
using UnityEngine;

public class PlayScaledAnimationOnDestroy : MonoBehaviour
{
	public GameObject fx;
	public float timeBeforeEnd;
	public float scale;

	private void OnDestroy()
	{
		GameObject effect = UnityEngine.Object.Instantiate(this.fx, base.transform.position, Quaternion.identity) as GameObject;
		effect.transform.localScale *= this.scale;
		UnityEngine.Object.Destroy(effect, this.timeBeforeEnd);
	}
}
