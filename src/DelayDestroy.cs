/*
 * Destroys the object once the attacking handler's cooldown, cast to float, has passed after
 * Start.
 */
using WelreNo;
using System;
using UnityEngine;

[RequireComponent(typeof(AttackTracker))]
public class DelayDestroy : MonoBehaviour
{
	private void Start()
	{
		AttackTracker tracker = base.GetComponent<AttackTracker>();
		UnityEngine.Object.Destroy(base.gameObject, (float)tracker.ah.cooldown);
	}
}
