/*
 * A critical spawning attack that also remembers each unit it fired at together with the
 * projectile. This lets it refuse a new attack on a unit that already carries any of the states
 * flags. The list grows in _Attack and is pruned in CanVirtualAttack, which checks it before
 * deferring to the base rule.
 */
using WelreNo;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class IndirectCriticalNoStackAttackHandler : AttackHandler, ICriticalAttackHandler
{
	public StatModifier criticalChance = new StatModifier(0f, 100f, 0f);
	public StatModifier criticalBonus = new StatModifier(0f, 10000f, 100f);
	[CustomSettingFlags(CustomSetting.State)]
	public int states;

	/// <summary>
	/// Each entry pairs a target with its projectile and stays until the projectile is gone and the
	/// unit has none of the states.
	/// </summary>
	private List<IndirectCriticalNoStackAttackHandler.Target> targetingUnits = new List<IndirectCriticalNoStackAttackHandler.Target>();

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
		this.targetingUnits.Add(new IndirectCriticalNoStackAttackHandler.Target
		{
			unit = u,
			bullet = bullet
		});
		this.unit.hooks.OnAttackOutputObject(bullet);
	}

	public override float GetDamage(DefendHandler dh)
	{
		if (UnityEngine.Random.value * 100f <= this.criticalChance)
		{
			return this.unit.filters.OnAttackDamage((int)this.damage + (int)this.criticalBonus * (int)this.damage / 100);
		}
		return this.unit.filters.OnAttackDamage(this.damage);
	}

	public override bool CanVirtualAttack(Unit u)
	{
		for (int i = 0; i < this.targetingUnits.Count; i++)
		{
			// An entry is dropped once its projectile is destroyed and its unit carries none of
			// the states; i steps back so the entry shifted into this slot is not skipped.
			if (this.targetingUnits[i].bullet == null && (this.targetingUnits[i].unit.states & this.states) == 0)
			{
				this.targetingUnits.RemoveAt(i);
				i--;
			}
			else if (this.targetingUnits[i].unit == u && (this.targetingUnits[i].unit.states & this.states) != 0)
			{
				return false;
			}
		}
		return base.CanVirtualAttack(u);
	}

	private struct Target
	{
		public Unit unit;
		public GameObject bullet;
	}
}
