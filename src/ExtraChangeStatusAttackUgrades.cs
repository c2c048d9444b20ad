/*
 * Status components that change a unit for a limited time, most by shifting one of its stats or by
 * hooking one of its filter or hook delegates. Each Init passes an icon and the duration to the
 * base Init and stores the type's own amount. OnEnter applies the change and OnLeave undoes it,
 * usually by passing the same amount negated or by removing the same delegate, so the two must
 * pair up for the unit to return to where it was. CloneTo adds a fresh component of the same type
 * to another unit, carrying over the remaining duration and the current amount.
 */
using UnityEngine;
using WelreNo;

public class AttackCooldownStatus : Status
{
    [TooltipAttribute("Bonus cooldown (%).")]
    public byte cooldownTooltip;
    [RangeAttribute(-1000.0f, 99.9f)]
    public float cooldown;

    public void Init(Unit unit, float duration, float qty)
    {
        this.Init(unit, Resources.Load("Icons/blackhole", typeof(Texture2D)) as Texture2D, duration);
        this.cooldown = qty;
    }

    /// <summary>
    /// The copy starts from the time left on this status, not the original duration, so a copy made
    /// midway keeps only what remains.
    /// </summary>
    public override void CloneTo(Unit newUnit)
    {
        newUnit.gameObject.AddComponent<AttackCooldownStatus>().Init(newUnit, this.durationRemaining, this.cooldown);
    }

    /// <summary>
    /// The bonus goes in negated here and comes back out unnegated in OnLeave, the opposite sign to
    /// the other attack statuses in this file. A positive bonus therefore works against each
    /// handler's cooldown, and a negative one adds to it.
    /// </summary>
    public override void OnEnter()
    {
        foreach (AttackHandler h in this.unit.attackHandlers)
            h.cooldown.AddRelative(-this.cooldown);
    }

    public override void OnLeave()
    {
        foreach (AttackHandler h in this.unit.attackHandlers)
            h.cooldown.AddRelative(this.cooldown);
    }
}

public class AttackCriticalChanceStatus : Status
{
    [RangeAttribute(-100.0f, 100.0f)]
    public float chance;

    public void Init(Unit unit, float duration, float qty)
    {
        this.Init(unit, Resources.Load("Icons/blackhole", typeof(Texture2D)) as Texture2D, duration);
        this.chance = qty;
    }

    public override void CloneTo(Unit newUnit)
    {
        newUnit.gameObject.AddComponent<AttackCriticalChanceStatus>().Init(newUnit, this.durationRemaining, this.chance);
    }

    /// <summary>
    /// Only handlers that implement ICriticalAttackHandler are changed; the others are skipped in
    /// both OnEnter and OnLeave. The chance goes through AddAbsolute rather than AddRelative, so it
    /// shifts the chance by a fixed amount instead of in proportion to it.
    /// </summary>
    public override void OnEnter()
    {
        foreach (AttackHandler h in this.unit.attackHandlers)
            if (h is ICriticalAttackHandler)
                ((ICriticalAttackHandler)h).getCriticalChance.AddAbsolute(chance);
    }

    public override void OnLeave()
    {
        foreach (AttackHandler h in this.unit.attackHandlers)
            if (h is ICriticalAttackHandler)
                ((ICriticalAttackHandler)h).getCriticalChance.AddAbsolute(-chance);
    }
}

public class AttackCriticalDamageStatus : Status
{
    [RangeAttribute(-100.0f, 1000.0f)]
    public float damage;

    public void Init(Unit unit, float duration, float qty)
    {
        this.Init(unit, Resources.Load("Icons/blackhole", typeof(Texture2D)) as Texture2D, duration);
        this.damage = qty;
    }

    public override void CloneTo(Unit newUnit)
    {
        newUnit.gameObject.AddComponent<AttackCriticalDamageStatus>().Init(newUnit, this.durationRemaining, this.damage);
    }

    /// <summary>
    /// Every handler's damage is changed, with no critical-handler check, through the same stat and
    /// method that AttackDamageStatus uses.
    /// </summary>
    public override void OnEnter()
    {
        foreach (AttackHandler h in this.unit.attackHandlers)
            h.damage.AddRelative(damage);
    }

    public override void OnLeave()
    {
        foreach (AttackHandler h in this.unit.attackHandlers)
            h.damage.AddRelative(-damage);
    }
}

public class AttackDamageStatus : Status
{
    [RangeAttribute(-100.0f, 1000.0f)]
    public float damage;

    public void Init(Unit unit, float duration, float qty)
    {
        this.Init(unit, Resources.Load("Icons/blackhole", typeof(Texture2D)) as Texture2D, duration);
        this.damage = qty;
    }

    public override void CloneTo(Unit newUnit)
    {
        newUnit.gameObject.AddComponent<AttackDamageStatus>().Init(newUnit, this.durationRemaining, this.damage);
    }

    public override void OnEnter()
    {
        foreach (AttackHandler h in this.unit.attackHandlers)
            h.damage.AddRelative(damage);
    }

    public override void OnLeave()
    {
        foreach (AttackHandler h in this.unit.attackHandlers)
            h.damage.AddRelative(-damage);
    }
}

public class AttackRangeStatus : Status
{
    [RangeAttribute(-100.0f, 1000.0f)]
    public float range;

    public void Init(Unit unit, float duration, float qty)
    {
        this.Init(unit, Resources.Load("Icons/blackhole", typeof(Texture2D)) as Texture2D, duration);
        this.range = qty;
    }

    public override void CloneTo(Unit newUnit)
    {
        newUnit.gameObject.AddComponent<AttackRangeStatus>().Init(newUnit, this.durationRemaining, this.range);
    }

    public override void OnEnter()
    {
        foreach (AttackHandler h in this.unit.attackHandlers)
            h.range.AddRelative(range);
    }

    public override void OnLeave()
    {
        foreach (AttackHandler h in this.unit.attackHandlers)
            h.range.AddRelative(-range);
    }
}

[System.Serializable]
public class AvatarStatus : Status 
{
	public float attackBonus = 0;

	public void Init(Unit unit, float duration, float qty)
	{
		this.Init(unit, Resources.Load("Icons/blackhole", typeof(Texture2D)) as Texture2D, duration);
		this.attackBonus = qty;
	}
	
	public override void CloneTo(Unit newUnit)
	{
		newUnit.gameObject.AddComponent<AvatarStatus>().Init(newUnit, this.durationRemaining, this.attackBonus);
	}
	
	public override void OnEnter()
	{
		foreach (AttackHandler h in this.unit.attackHandlers)
			h.damage.AddRelative(attackBonus);
	}
	
	public override void OnLeave()
	{
		foreach (AttackHandler h in this.unit.attackHandlers)
			h.damage.AddRelative(-attackBonus);
	}
}

[System.Serializable]
public class ChangeStatesStatus : Status
{
	/// <summary>
	/// The field is a flag set in which each set bit is one state, and the whole mask goes to
	/// AddStates and DelStates at once.
	/// </summary>
	[CustomSettingFlags(CustomSetting.State)]
	public int states;
	
	public void Init(Unit unit, float duration, int s)
	{
		this.Init(unit, Resources.Load("Icons/blackhole", typeof(Texture2D)) as Texture2D, duration);
		this.states = s;
	}

	public override void CloneTo(Unit newUnit)
	{
		newUnit.gameObject.AddComponent<ChangeStatesStatus>().Init(newUnit, this.durationRemaining, this.states);
	}
	
	public override void OnEnter()
	{
		this.unit.AddStates(this.states);
	}
	
	public override void OnLeave()
	{
		this.unit.DelStates(this.states);
	}
}

/// <summary>
/// Deals periodic damage from the attacker in tracker to the unit carrying this status, and shows a
/// copy of fx on that unit while the status is active.
/// </summary>
public class DamageOverTimeStatus : Status
{
	public AttackTracker tracker;
	public float damage;
	public float interval;
	public GameObject fx;
	
	private float remainingTime;
	private GameObject fxInstance;

	public void Init(Unit unit, float duration, AttackTracker origin, float qty, float i, GameObject fx)
	{
		this.Init(unit, Resources.Load("Icons/goldMineral", typeof(Texture2D)) as Texture2D, duration);
		this.tracker = origin;
		this.damage = qty;
		this.interval = i;
		this.fx = fx;
	}
	
	public override void CloneTo(Unit newUnit)
	{
		newUnit.gameObject.AddComponent<DamageOverTimeStatus>().Init(newUnit, this.durationRemaining, this.tracker, this.damage, this.interval, this.fx);
	}
	
	public override void OnEnter()
	{
		// Starting at the full interval makes the first tick come one interval after the status
		// begins, not at once.
		this.remainingTime = this.interval;
		
		// The copy is parented to this status's transform at its local origin, so it moves with
		// the unit. OnLeave destroys only this instance and leaves the prefab in fx as it is.
		this.fxInstance = Instantiate(this.fx) as GameObject;
		this.fxInstance.transform.parent = this.transform;
		this.fxInstance.transform.localPosition = Vector3.zero;
	}
	
	public override void OnLeave()
	{
		Destroy(this.fxInstance);
	}

	public override void OnUpdate()
	{
		base.OnUpdate();

		// The check runs before the decrement. With interval 1 and deltaTime 0.25, remainingTime
		// reads 0.75, 0.5, 0.25 and 0 after the first four updates; the fifth update ticks, resets
		// it to 1 and then lowers it to 0.75. An interval of 0 or less ticks on every update.
		if (this.remainingTime <= 0.0f)
		{
			this.remainingTime = this.interval;
			// Tick damage is scaled by the attacker's first attack handler, as computed against
			// this unit: damage is a percent of it, so a value of 20 deals a fifth. It stays a
			// percent, so a copy made from this status deals as much.
			this.unit.defendHandler.DefendFrom(this.tracker.unit, this.damage / 100.0f * this.tracker.unit.attackHandlers[0].GetDamage(this.unit.defendHandler));
		}
		
		this.remainingTime -= GameManager.deltaTime;
	}
}

/// <summary>
/// Absorbs incoming attack damage from a pool of qty points through the unit's attack damage
/// filter, and ends itself once the pool is used up.
/// </summary>
public class DefensiveShieldStatus : Status
{
	public float qty;

	public void Init(Unit unit, float duration, float qty)
	{
		this.Init(unit, Resources.Load("Icons/blackhole", typeof(Texture2D)) as Texture2D, duration);
		this.qty = qty;
	}
	
	/// <summary>
	/// qty holds the pool still left, so a copy keeps only the unspent shield.
	/// </summary>
	public override void CloneTo(Unit newUnit)
	{
		newUnit.gameObject.AddComponent<DefensiveShieldStatus>().Init(newUnit, this.durationRemaining, this.qty);
	}

	public override void OnEnter()
	{
		this.unit.filters.onAttackDamageDelegate += OnAttackDamage;
	}
	
	public override void OnLeave()
	{
		this.unit.filters.onAttackDamageDelegate -= OnAttackDamage;
	}

	/// <summary>
	/// Each hit drains the pool. While any of the pool is left, the hit is reduced to 0, and the
	/// hit that empties it passes on only the excess. With qty 50, a hit of 30 leaves 20 and
	/// returns 0. A second hit of 30 leaves -10, returns 10 and sets durationRemaining to 0, which
	/// ends the status. A hit that brings the pool exactly to 0 returns 0 and also ends it.
	/// </summary>
	public float OnAttackDamage(float dmg)
	{
		this.qty -= dmg;
		
		if (this.qty <= 0.0f)
		{
			dmg = -this.qty;
			this.durationRemaining = 0.0f;
		}
		else
			dmg = 0.0f;
		
		return dmg;
	}
}

public class EMPBeamChangeDurationStatus : Status
{
	[RangeAttribute(-100.0f, 1000.0f)]
	public float qty;
	
	public void Init(Unit unit, float duration, float qty)
	{
		this.Init(unit, Resources.Load("Icons/blackhole", typeof(Texture2D)) as Texture2D, duration);
		this.qty = qty;
	}
	
	public override void CloneTo(Unit newUnit)
	{
		newUnit.gameObject.AddComponent<EMPBeamChangeDurationStatus>().Init(newUnit, this.durationRemaining, this.qty);
	}
	
	public override void OnEnter()
	{
		this.unit.hooks.onAttackOutputObjectDelegate += OnAttackOutputObject;
	}
	
	public override void OnLeave()
	{
		this.unit.hooks.onAttackOutputObjectDelegate -= OnAttackOutputObject;
	}
	
	/// <summary>
	/// Runs for each object the unit's attacks put out. Only objects carrying a ChangeStatesStatus
	/// are changed, and their time left is scaled by qty percent: with 4 seconds left and qty 50 it
	/// becomes 6, and qty -100 brings it to 0.
	/// </summary>
	private void OnAttackOutputObject(GameObject go)
	{
		ChangeStatesStatus beam = go.GetComponent<ChangeStatesStatus>();
		
		if (beam != null)
			beam.durationRemaining += beam.durationRemaining * this.qty / 100.0f;
	}
}

public class MoveSpeedStatus : Status
{
	public float speed;

	public void Init(Unit unit, float duration, float s)
	{
		this.Init(unit, Resources.Load(Paths.Icons + "blackhole", typeof(Texture2D)) as Texture2D, duration);
		this.speed = s;
	}
	
	public override void CloneTo(Unit newUnit)
	{
		newUnit.gameObject.AddComponent<MoveSpeedStatus>().Init(newUnit, this.durationRemaining, this.speed);
	}
	
	public override void OnEnter()
	{
		this.unit.moveHandler.speed.AddRelative(speed);
		this.unit.moveHandler.UpdateAgent();
	}
	
	public override void OnLeave()
	{
		this.unit.moveHandler.speed.AddRelative(-speed);
		this.unit.moveHandler.UpdateAgent();
	}
}

public class MultiAttackDelayedStatus : Status
{
	public float[] delays;
	
	public void Init(Unit unit, float duration, float[] qty)
	{
		this.Init(unit, Resources.Load("Icons/blackhole", typeof(Texture2D)) as Texture2D, duration);
		this.delays = qty;
	}
	
	public override void CloneTo(Unit newUnit)
	{
		newUnit.gameObject.AddComponent<MultiAttackDelayedStatus>().Init(newUnit, this.durationRemaining, this.delays);
	}
	
	/// <summary>
	/// Every handler receives the same array object, as does a copy made by CloneTo, so a change to
	/// an element of delays shows in all of them.
	/// </summary>
	public override void OnEnter()
	{
		foreach (AttackHandler h in this.unit.attackHandlers)
			h.delayedOutput = this.delays;
	}
	
	public override void OnLeave()
	{
		foreach (AttackHandler h in this.unit.attackHandlers)
			h.delayedOutput = new float[0];
	}
}

public class MaxSpeedHit : Status
{
	public int count;
	
	public void Init(Unit unit, float duration, int count)
	{
		this.Init(unit, Resources.Load("Icons/blackhole", typeof(Texture2D)) as Texture2D, duration);
		this.count = count;
	}

	/// <summary>
	/// count is the number of reduced cooldowns still left, so a copy gets only those.
	/// </summary>
	public override void CloneTo(Unit newUnit)
	{
		newUnit.gameObject.AddComponent<MaxSpeedHit>().Init(newUnit, this.durationRemaining, this.count);
	}

	public override void OnEnter()
	{
		this.unit.filters.onAttackCooldownDelegate += OnAttackCooldown;
	}
	
	public override void OnLeave()
	{
		this.unit.filters.onAttackCooldownDelegate -= OnAttackCooldown;
	}
	
	/// <summary>
	/// Each cooldown that passes through the filter is cut to a fifth and uses up one of count. The
	/// call that brings count to 0 or below ends the status, yet its own cooldown is still cut.
	/// With count 3 and cooldowns of 2, three attacks get 0.4 each and the third one ends the
	/// status.
	/// </summary>
	public float OnAttackCooldown(float cd)
	{
		this.count -= 1;
		
		if (count <= 0)
		{
			this.durationRemaining = 0.0f;
		}

		return cd / 5.0f;
	}
}

public class PowerUpPointsQuantifierStatus : Status
{
	[CustomSettingAttribute(CustomSetting.PointQuantifier)]
	public int pqIndex;
	public float qty;
	
	private PointsQuantifier pq;
	
	public void Init(Unit unit, float duration, int pq, float qty)
	{
		this.Init(unit, Resources.Load("Icons/goldMineral", typeof(Texture2D)) as Texture2D, duration);
		this.pqIndex = pq;
		this.qty = qty;
	}
	
	public override void CloneTo(Unit newUnit)
	{
		newUnit.gameObject.AddComponent<PowerUpPointsQuantifierStatus>().Init(newUnit, this.durationRemaining, this.pqIndex, this.qty);
	}
	
	/// <summary>
	/// Only the first quantifier whose index matches pqIndex is changed, and it is kept in pq so
	/// that OnLeave works on that same one.
	/// </summary>
	public override void OnEnter()
	{
		foreach (PointsQuantifier pq in this.unit.defendHandler.pointsQuantifiers)
		{
			if (pq.index == this.pqIndex)
			{
				// diff is the increase of the maximum, computed before the change and added to the
				// current value. With a max of 100 and a qty of 20, 20 is added.
				float diff = (float)pq.maxValue * this.qty / 100.0f;
				pq.maxValue.AddRelative(qty);
				pq.value += diff;
				this.pq = pq;
				
				break;
			}
		}
	}
	
	/// <summary>
	/// This removes only the value above the restored maximum, not the amount OnEnter added. If the
	/// max was raised from 100 to 120 and the value from 80 to 100, leaving brings the max back to
	/// 100 and the value stays at 100. A value of 110 would drop to 100.
	/// </summary>
	public override void OnLeave()
	{
		this.pq.maxValue.AddRelative(-qty);
		
		if ((float)this.pq.maxValue <= this.pq.value)
			this.pq.value = this.pq.maxValue;
	}
}

public class PowerUpRegenPointsQuantifierStatus : Status
{
	[CustomSettingAttribute(CustomSetting.PointQuantifier)]
	public int pqIndex;
	public float qty;
	
	private PointsQuantifier pq;
	
	public void Init(Unit unit, float duration, int pq, float qty)
	{
		this.Init(unit, Resources.Load("Icons/goldMineral", typeof(Texture2D)) as Texture2D, duration);
		this.pqIndex = pq;
		this.qty = qty;
	}
	
	public override void CloneTo(Unit newUnit)
	{
		newUnit.gameObject.AddComponent<PowerUpRegenPointsQuantifierStatus>().Init(newUnit, this.durationRemaining, this.pqIndex, this.qty);
	}
	
	/// <summary>
	/// Uses the same first-match lookup as PowerUpPointsQuantifierStatus, but it scales regenValue
	/// instead of the maximum, so the current value is left as it is.
	/// </summary>
	public override void OnEnter()
	{
		foreach (PointsQuantifier pq in this.unit.defendHandler.pointsQuantifiers)
		{
			if (pq.index == this.pqIndex)
			{
				pq.regenValue.AddRelative(qty);
				
				this.pq = pq;
				
				break;
			}
		}
	}
	
	public override void OnLeave()
	{
		pq.regenValue.AddRelative(-qty);
	}
}

public class RangeTimeDomeStatus : Status
{
	[CustomSettingAttribute(CustomSetting.PointQuantifier)]
	public int pqIndex;
	public float qty;
	public GameObject a;
	
	private PointsQuantifier pq;
	
	public void Init(Unit unit, float duration, int pq, float qty)
	{
		this.Init(unit, Resources.Load("Icons/goldMineral", typeof(Texture2D)) as Texture2D, duration);
		this.pqIndex = pq;
		this.qty = qty;
	}
	
	public override void CloneTo(Unit newUnit)
	{
		newUnit.gameObject.AddComponent<RangeTimeDomeStatus>().Init(newUnit, this.durationRemaining, this.pqIndex, this.qty);
	}
	
	/// <summary>
	/// Makes the same change to regenValue as PowerUpRegenPointsQuantifierStatus: the first
	/// quantifier matching pqIndex is scaled by qty and kept in pq for OnLeave.
	/// </summary>
	public override void OnEnter()
	{
		foreach (PointsQuantifier pq in this.unit.defendHandler.pointsQuantifiers)
		{
			if (pq.index == this.pqIndex)
			{
				pq.regenValue.AddRelative(qty);
				
				this.pq = pq;
				
				break;
			}
		}
	}
	
	public override void OnLeave()
	{
		pq.regenValue.AddRelative(-qty);
	}
}

public class SightRangeStatus : Status
{
	[RangeAttribute(-100.0f, 1000.0f)]
	public float range;
	
	public void Init(Unit unit, float duration, float qty)
	{
		this.Init(unit, Resources.Load("Icons/blackhole", typeof(Texture2D)) as Texture2D, duration);
		this.range = qty;
	}
	
	public override void CloneTo(Unit newUnit)
	{
		newUnit.gameObject.AddComponent<SightRangeStatus>().Init(newUnit, this.durationRemaining, this.range);
	}
	
	public override void OnEnter()
	{
		this.unit.sightRange.AddRelative(range);
	}
	
	public override void OnLeave()
	{
		this.unit.sightRange.AddRelative(-range);
	}
}

public class TimeDomeChangeSlowRadiusStatus : Status
{
	[RangeAttribute(-100.0f, 1000.0f)]
	public float qty;

	public void Init(Unit unit, float duration, float qty)
	{
		this.Init(unit, Resources.Load("Icons/blackhole", typeof(Texture2D)) as Texture2D, duration);
		this.qty = qty;
	}
	
	public override void CloneTo(Unit newUnit)
	{
		newUnit.gameObject.AddComponent<TimeDomeChangeSlowRadiusStatus>().Init(newUnit, this.durationRemaining, this.qty);
	}
	
	public override void OnEnter()
	{
		this.unit.hooks.onAttackOutputObjectDelegate += OnAttackOutputObject;
	}
	
	public override void OnLeave()
	{
		this.unit.hooks.onAttackOutputObjectDelegate -= OnAttackOutputObject;
	}
	
	/// <summary>
	/// Only output objects carrying PlayScaledAnimationOnDestroy are changed, and their scale grows
	/// by qty percent. A scale of 2 with qty 25 becomes 2.5, and qty -100 makes it 0.
	/// </summary>
	private void OnAttackOutputObject(GameObject go)
	{
		PlayScaledAnimationOnDestroy fs = go.GetComponent<PlayScaledAnimationOnDestroy>();
		
		if (fs != null)
			fs.scale += fs.scale * this.qty / 100.0f;
	}
}
