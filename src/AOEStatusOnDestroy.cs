using WelreNo;
using UnityEngine;

[RequireComponent(typeof(AttackTracker))]
public class AOEStatusOnDestroy : MonoBehaviour
{
	public bool hitAlly;

	[CustomSettingFlags(CustomSetting.Tag)]
	public int blockedByAnyTags;

	public float AOE;
	public Status[] status;

	/// <summary>
	/// Runs when the projectile is destroyed, so every status lands on the units inside AOE around
	/// the tracked position at that moment.
	/// </summary>
	private void OnDestroy()
	{
		AttackTracker component = base.GetComponent<AttackTracker>();
		Collider[] array = Physics.OverlapSphere(component.position, this.AOE, Singleton<GameManager>.Instance.unitLayer | Singleton<GameManager>.Instance.heroLayer);
		Team team = Singleton<GameManager>.Instance.GetTeam(component.unit.team);
		Collider[] array2 = array;
		for (int i = 0; i < array2.Length; i++)
		{
			Collider collider = array2[i];
			Unit component2 = collider.gameObject.GetComponent<Unit>();
			// A unit is skipped if it carries any blocked tag, or if it is allied to the
			// attacker's team while hitAlly is false.
			if ((this.blockedByAnyTags & component2.defendHandler.tags) == 0 && (this.hitAlly || !team.IsAllied(component2.team)))
			{
				Status[] array3 = this.status;
				for (int j = 0; j < array3.Length; j++)
				{
					Status status = array3[j];
					// Each listed status is cloned onto the unit, so units never share one status
					// instance.
					status.CloneTo(component2);
				}
			}
		}
	}
}
