/*
 * Destroys the object delayDestroy seconds after a qualifying unit is inside its radius: one
 * carrying no blocking tag and, unless hitAlly is set, not allied to the attacker. Start checks
 * units already overlapping, and the trigger callback handles units that enter later.
 */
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

	private void Start()
	{
		AttackTracker tracker = base.GetComponent<AttackTracker>();
		int layerMask = Singleton<GameManager>.Instance.heroLayer | Singleton<GameManager>.Instance.unitLayer;
		// The sphere collider takes the same radius as the initial query, so both tests cover one
		// area.
		base.GetComponent<SphereCollider>().radius = this.radius;
		this.team = Singleton<GameManager>.Instance.GetTeam(tracker.unit.team);
		Collider[] colliders = Physics.OverlapSphere(base.transform.position, this.radius, layerMask);
		for (int i = 0; i < colliders.Length; i++)
		{
			Collider collider = colliders[i];
			Unit unit = collider.gameObject.GetComponent<Unit>();
			if (unit != null && (this.blockedByAnyTags & unit.defendHandler.tags) == 0 && (this.hitAlly || !this.team.IsAllied(unit.team)))
			{
				UnityEngine.Object.Destroy(base.gameObject, this.delayDestroy);
			}
		}
	}

	private void OnTriggerEnter(Collider collider)
	{
		Unit unit = collider.gameObject.GetComponent<Unit>();
		if (unit != null && (this.blockedByAnyTags & unit.defendHandler.tags) == 0 && (this.hitAlly || !this.team.IsAllied(unit.team)))
		{
			UnityEngine.Object.Destroy(base.gameObject, this.delayDestroy);
		}
	}
}
