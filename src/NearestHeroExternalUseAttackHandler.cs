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
		// Range goes through the unit's filters and is squared, so it compares with sqrMagnitude
		// without a square root.
		float num = this.unit.filters.OnAttackRange(this.ah.range);
		num *= num;
		foreach (Unit current in this.gm.units)
		{
			// Attacks only the first unit in the list order that passes all checks, never itself,
			// and at most once per frame.
			if (!(current == this.unit) && this.ah.CanAttackNow() && this.ah.CanVirtualAttack(current) && (base.transform.position - current.transform.position).sqrMagnitude <= num)
			{
				this.ah.Attack(current);
				break;
			}
		}
	}
}
