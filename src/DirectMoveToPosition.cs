/*
 * Moves the object in a straight line at speed toward the position stored on its tracker, facing
 * that point, and destroys the object once it is within one unit of it.
 */
using WelreNo;
using System;
using UnityEngine;

[RequireComponent(typeof(AttackTracker))]
public class DirectMoveToPosition : MonoBehaviour
{
	[Range(0.1f, 100f)]
	public float speed;

	private AttackTracker tracker;

	private void Start()
	{
		this.tracker = base.GetComponent<AttackTracker>();
		base.transform.LookAt(this.tracker.target.transform);
	}

	private void Update()
	{
		Vector3 position = this.tracker.position;
		Vector3 offset = position - base.transform.position;
		if (offset.sqrMagnitude <= 1f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		base.transform.position += offset.normalized * GameManager.deltaTime * this.speed;
		base.transform.LookAt(position);
	}
}
