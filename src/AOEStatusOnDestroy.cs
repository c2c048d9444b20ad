/*
 * When the object is destroyed, clones each configured status onto every unit within AOE of the
 * tracker's position. Units carrying any blocking tag are skipped, and so are units allied to the
 * attacker's team unless hitAlly is set.
 */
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

	private void OnDestroy()
	{
		AttackTracker tracker = base.GetComponent<AttackTracker>();
		Collider[] colliders = Physics.OverlapSphere(tracker.position, this.AOE, Singleton<GameManager>.Instance.unitLayer | Singleton<GameManager>.Instance.heroLayer);
		Team team = Singleton<GameManager>.Instance.GetTeam(tracker.unit.team);
		for (int i = 0; i < colliders.Length; i++)
		{
			Collider collider = colliders[i];
			Unit unit = collider.gameObject.GetComponent<Unit>();
			// A unit is hit only if none of its tags overlap blockedByAnyTags.
			if ((this.blockedByAnyTags & unit.defendHandler.tags) == 0 && (this.hitAlly || !team.IsAllied(unit.team)))
			{
				for (int j = 0; j < this.status.Length; j++)
				{
					Status status = this.status[j];
					status.CloneTo(unit);
				}
			}
		}
	}
}
