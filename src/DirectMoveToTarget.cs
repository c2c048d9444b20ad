/*
 * Chases the tracked target in a straight line at speed, facing it every frame. The object is
 * destroyed when it comes within one unit of the target or when the target is gone.
 */
using WelreNo;
using System;
using UnityEngine;

[RequireComponent(typeof(AttackTracker))]
public class DirectMoveToTarget : MonoBehaviour
{
	[Range(0.1f, 1000f)]
	public float speed;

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
		Vector3 position = this.tracker.target.transform.position;
		Vector3 offset = position - base.transform.position;
		if (offset.sqrMagnitude <= 1f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		base.transform.position += offset.normalized * GameManager.deltaTime * this.speed;
		base.transform.LookAt(position);
	}
}
