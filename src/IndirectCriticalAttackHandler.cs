/*
 * A spawning attack like the plain indirect handler that also passes each projectile to the unit's
 * hooks and whose damage may be critical. The two StatModifier fields are exposed through the
 * critical handler interface's properties.
 */
using WelreNo;
using System;
using UnityEngine;

[Serializable]
public class IndirectCriticalAttackHandler : AttackHandler, ICriticalAttackHandler
{
	public StatModifier criticalChance = new StatModifier(0f, 100f, 0f);
	public StatModifier criticalBonus = new StatModifier(0f, 10000f, 100f);

	public StatModifier getCriticalChance
	{
		get
		{
			return this.criticalChance;
		}
		set
		{
			this.criticalChance = value;
		}
	}
	
	public StatModifier getCriticalBonus
	{
		get
		{
			return this.criticalBonus;
		}
		set
		{
			this.criticalBonus = value;
		}
	}

	protected override void Start()
	{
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
		this.unit.hooks.OnAttackOutputObject(bullet);
	}

	public override float GetDamage(DefendHandler dh)
	{
		// Random.value times 100 gives a roll from 0 to 100; a chance of 25 crits when the roll is
		// 25 or less.
		if (UnityEngine.Random.value * 100f <= this.criticalChance)
		{
			// The arithmetic is integer: damage 37 with a bonus of 150 gives 37 + 150 * 37 / 100 =
			// 37 + 55 = 92, fractions dropped, before the damage filter.
			return this.unit.filters.OnAttackDamage((int)this.damage + (int)this.criticalBonus * (int)this.damage / 100);
		}
		return this.unit.filters.OnAttackDamage(this.damage);
	}
}
