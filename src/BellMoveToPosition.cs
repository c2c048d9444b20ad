using WelreNo;
using System;
using UnityEngine;

[RequireComponent(typeof(AttackTracker))]
public class BellMoveToPosition : MonoBehaviour
{
	[Range(0.1f, 100f)]
	public float amplitude;

	[Range(0.1f, 100f)]
	public float timeToTarget;

	private Vector3 initPos;
	private Vector3 direction;
	private float timepassed;

	private void Start()
	{
		this.initPos = base.transform.position;
		// Only the horizontal offset is kept; height is driven by the arc in Update.
		this.direction = base.GetComponent<AttackTracker>().position - base.transform.position;
		this.direction.y = 0f;
	}

	private void Update()
	{
		// progress runs from 0 to 1 over timeToTarget; at progress 0.5 the arc adds the full amplitude,
		// while the start height fades linearly to 0.
		float progress = this.timepassed / this.timeToTarget;
		Vector3 position = this.initPos + this.direction * progress;
		position.y = this.initPos.y * (1f - progress) + this.amplitude * Mathf.Sin(progress * Mathf.PI);
		// The timepassed check keeps a projectile starting at height 0 from being destroyed on its
		// first frame.
		if (this.timepassed > 0f && position.y <= 0f)
		{
			position.y = 0f;
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		base.transform.position = position;
		this.timepassed += GameManager.deltaTime;
	}
}
