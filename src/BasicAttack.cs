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
		// Nothing is dealt when the target is gone or already dead.
		if (component.target == null || (component.target.states & Singleton<GameManager>.Instance.gameConfigs.deadState) != 0)
		{
			return;
		}
		component.target.defendHandler.DefendFrom(component.unit, (float)component.ah.GetDamage(component.target.defendHandler));
	}
}
