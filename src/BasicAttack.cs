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
		AttackTracker tracker = base.GetComponent<AttackTracker>();
		// Nothing is dealt when the target is gone or already dead.
		if (tracker.target == null || (tracker.target.states & Singleton<GameManager>.Instance.gameConfigs.deadState) != 0)
		{
			return;
		}
		tracker.target.defendHandler.DefendFrom(tracker.unit, tracker.ah.GetDamage(tracker.target.defendHandler));
	}
}
