/*
 * Each frame, attacks the first unit in the game manager's list, other than its own unit, that
 * lies within the filtered range and that the handler can attack now.
 */
using WelreNo;
using UnityEngine;

public class NearestHeroExternalUseAttackHandler : ExternalUseAttackHandler
{
	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		float sqrRange = this.unit.filters.OnAttackRange(this.ah.range);
		sqrRange *= sqrRange;
		foreach (Unit target in this.gm.units)
		{
			if (!(target == this.unit) && this.ah.CanAttackNow() && this.ah.CanVirtualAttack(target) && (base.transform.position - target.transform.position).sqrMagnitude <= sqrRange)
			{
				this.ah.Attack(target);
				break;
			}
		}
	}
}
