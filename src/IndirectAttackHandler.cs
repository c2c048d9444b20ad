/*
 * A spawning attack that uses no ammo: outputObject is spawned at the output point, its tracker
 * gets the attacker, the handler and the target, and the filtered cooldown starts.
 */
using WelreNo;
using System;
using UnityEngine;

[Serializable]
public class IndirectAttackHandler : AttackHandler
{
	protected override void Start()
	{
		// maxAmmo is set before the base Start runs, so the base setup sees the new value.
		this.maxAmmo.Set(-1f);
		base.Start();
		if (this.outputObject == null)
		{
			Debug.LogError("No output object.\nLocation: " + Utility.SceneTrace(base.gameObject, " -> ") + " -> " + this);
			base.enabled = false;
		}
	}

	protected override void _Attack(Unit u)
	{
		GameObject bullet = UnityEngine.Object.Instantiate(this.outputObject, this.outputPosition.position, this.outputPosition.rotation) as GameObject;
		AttackTracker tracker = bullet.GetComponent<AttackTracker>();
		tracker.unit = this.unit;
		tracker.ah = this;
		tracker.position = u.transform.position;
		tracker.target = u;
		this.cooldownRemaining = this.unit.filters.OnAttackCooldown(this.cooldown);
		this.audioRandomizer.Play();
	}
}
