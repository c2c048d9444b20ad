using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Flies a projectile level and straight from its spawn point to the skill's target position,
/// damaging once each unit it passes through, then ends there.
/// </summary>
public class DamageLinearThrowToPositionScript : MonoBehaviour {
	public WelreNo.ScriptEngine.Action action;
	public DamageLinearThrowToPosition model;

	WelreNo.Team team;
	int unitHeroLayers;

	Vector3 direction;
	float distanceLeft;
	List<WelreNo.Unit> hit;

	void Start () {
		team = WelreNo.GameManager.Instance.GetTeam (action.skillInstance.skill.unit.team);
		unitHeroLayers = (int)WelreNo.GameManager.Instance.unitLayer | (int)WelreNo.GameManager.Instance.heroLayer;

		// Flies at the height it was spawned at, so only the ground distance counts.
		direction = action.skillInstance.position - transform.position;
		direction.y = 0;
		distanceLeft = direction.magnitude;
		direction.Normalize();
		transform.LookAt (transform.position + direction);

		hit = new List<WelreNo.Unit>();
	}

	void Update () {
		float step = Mathf.Min(WelreNo.GameManager.deltaTime * model.speed, distanceLeft);
		Vector3 next = transform.position + direction * step;

		// The sphere around the middle of this frame's step covers the whole step, widened by the
		// model's aoe, so a fast shot skips no unit.
		Collider[] col = Physics.OverlapSphere((transform.position + next) * 0.5f, step * 0.5f + model.aoe, unitHeroLayers);
		foreach (Collider c in col) {
			WelreNo.Unit other = c.gameObject.GetComponent<WelreNo.Unit> ();
			if (hit.Contains(other) ||
			    (model.blockedByAnyTags & other.defendHandler.tags) != 0 ||
			    (!model.hitAlly && team.IsAllied (other.team) ))
				continue;
			hit.Add(other);
			// model.damage is a percentage of the caster's first attack handler damage against
			// this defender, so 300 means 3 times that damage.
			other.defendHandler.DefendFrom(action.skillInstance.skill.unit,
			                               model.damage * action.skillInstance.skill.unit.attackHandlers[0].GetDamage(other.defendHandler) / 100);
		}

		transform.position = next;
		distanceLeft -= step;

		if (distanceLeft <= 0) {
			if (audio != null && audio.clip != null)
				WelreNo.AudioPool.Instance.Play(transform.position, audio.clip,0);
			Destroy(gameObject);
			if (model.onDestroy != null)
				Destroy(Instantiate(model.onDestroy, transform.position, Quaternion.identity),3);
		}
	}
}
