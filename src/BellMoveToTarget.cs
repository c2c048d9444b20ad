/*
 * Flies the object along an arc toward the tracked target's current position, recomputing the end
 * point each frame, and destroys it when the arc comes down to ground height. If the target
 * disappears, the arc continues toward the last position recorded while it existed.
 */
using WelreNo;
using System;
using UnityEngine;

[RequireComponent(typeof(AttackTracker))]
public class BellMoveToTarget : MonoBehaviour
{
	[Range(0.1f, 100f)]
	public float amplitude;

	[Range(0.1f, 100f)]
	public float timeToTarget;

	private Vector3 initPos;
	private AttackTracker tracker;
	private float timepassed;
	private Vector3 lastPosition;

	private void Start()
	{
		this.initPos = base.transform.position;
		this.tracker = base.GetComponent<AttackTracker>();
	}

	private void Update()
	{
		if (this.tracker.target == null)
		{
			// progress runs from 0 to 1 over timeToTarget; with a start height of 2, y at progress
			// 0.5 is 1 plus the amplitude.
			float progress = this.timepassed / this.timeToTarget;
			Vector3 position = this.initPos + (this.lastPosition - this.initPos) * progress;
			position.y = this.initPos.y * (1f - progress) + this.amplitude * Mathf.Sin(progress * Mathf.PI);
			// Checking timepassed keeps a start at ground height from ending the flight on the
			// first frame.
			if (this.timepassed > 0f && position.y <= 0f)
			{
				position.y = 0f;
				UnityEngine.Object.Destroy(base.gameObject);
				return;
			}
			base.transform.position = position;
			this.timepassed += GameManager.deltaTime;
			return;
		}
		else
		{
			float progress = this.timepassed / this.timeToTarget;
			Vector3 position = this.initPos + (this.tracker.target.transform.position - this.initPos) * progress;
			position.y = this.initPos.y * (1f - progress) + this.amplitude * Mathf.Sin(progress * Mathf.PI);
			if (this.timepassed > 0f && position.y <= 0f)
			{
				position.y = 0f;
				UnityEngine.Object.Destroy(base.gameObject);
				return;
			}
			base.transform.position = position;
			this.timepassed += GameManager.deltaTime;
			this.lastPosition = this.tracker.target.transform.position;
			return;
		}
	}
}
