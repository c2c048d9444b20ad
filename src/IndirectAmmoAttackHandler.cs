/*
 * An attack handler that fires by spawning outputObject at the output point and handing the
 * attacker, itself and the target to the spawned object's tracker. It then starts the filtered
 * cooldown and spends one ammo.
 */
using WelreNo;
using System;
using UnityEngine;

[Serializable]
public class IndirectAmmoAttackHandler : AttackHandler
{
	protected override void Start()
	{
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
		this.ammo--;
		this.audioRandomizer.Play();
	}
}
