using WelreNo;
using UnityEngine;

[RequireComponent(typeof(AttackTracker))]
public class BasicAttack : MonoBehaviour
{
	/// <summary>
	/// Damage is dealt once, on destroy, from the tracker's unit to its target.
	/// </summary>
	private void OnDestroy()
	{
		AttackTracker component = base.GetComponent<AttackTracker>();
		component.target.defendHandler.DefendFrom(component.unit, (float)component.ah.GetDamage(component.target.defendHandler));
	}
}
