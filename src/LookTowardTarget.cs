/*
 * Turns the object toward the tracked target every frame and destroys the object as soon as the
 * target is gone.
 */
using WelreNo;
using System;
using UnityEngine;

[RequireComponent(typeof(AttackTracker))]
public class LookTowardTarget : MonoBehaviour
{
	private AttackTracker tracker;

	private void Start()
	{
		this.tracker = base.GetComponent<AttackTracker>();
		base.transform.LookAt(this.tracker.target.transform);
	}

	private void Update()
	{
		if (this.tracker.target == null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		base.transform.LookAt(this.tracker.target.transform);
	}
}
