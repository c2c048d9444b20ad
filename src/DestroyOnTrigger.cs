using WelreNo;
using System;
using UnityEngine;

[RequireComponent(typeof(SphereCollider), typeof(AttackTracker))]
public class DestroyOnTrigger : MonoBehaviour
{
	public bool hitAlly;

	[CustomSettingFlags(CustomSetting.Tag)]
	public int blockedByAnyTags;

	public float radius;
	public float delayDestroy;
	private Team team;

	/// <summary>
	/// The trigger sphere radius is set to radius here, and units already inside are checked, since
	/// OnTriggerEnter would not fire for them.
	/// </summary>
	private void Start()
	{
		AttackTracker component = base.GetComponent<AttackTracker>();
		int num = (int)(Singleton<GameManager>.Instance.heroLayer | Singleton<GameManager>.Instance.unitLayer);
		base.GetComponent<SphereCollider>().radius = this.radius;
		this.team = Singleton<GameManager>.Instance.GetTeam(component.unit.team);
		Collider[] array = Physics.OverlapSphere(base.transform.position, this.radius, num);
		Collider[] array2 = array;
		for (int i = 0; i < array2.Length; i++)
		{
			Collider collider = array2[i];
			Unit component2 = collider.gameObject.GetComponent<Unit>();
			// Colliders without a Unit, units with a blocked tag, and allies when hitAlly is false
			// never trigger destruction.
			if (!(component2 == null) && (this.blockedByAnyTags & component2.defendHandler.tags) == 0 && (this.hitAlly || !this.team.IsAllied(component2.team)))
			{
				// Several matches just schedule the same destroy again.
				UnityEngine.Object.Destroy(base.gameObject, this.delayDestroy);
			}
		}
	}

	/// <summary>
	/// Uses the team cached in Start, so Start must have run before any trigger.
	/// </summary>
	private void OnTriggerEnter(Collider collider)
	{
		Unit component = collider.gameObject.GetComponent<Unit>();
		if (!(component == null) && (this.blockedByAnyTags & component.defendHandler.tags) == 0 && (this.hitAlly || !this.team.IsAllied(component.team)))
		{
			UnityEngine.Object.Destroy(base.gameObject, this.delayDestroy);
		}
	}
}
