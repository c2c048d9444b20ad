/*
 * Lobbed projectile: it moves horizontally toward the skill position at model.speed while its
 * height follows a parabola. On reaching the ground it damages units and heroes within model.aoe,
 * scaled by the caster's first attack handler, then plays its clip and spawns the destroy effect.
 */
using UnityEngine;

public class DoAOEDamageAtEndMove : MonoBehaviour {
	public WelreNo.ScriptEngine.Action action;
	public DamageThrowOnArea model;

	WelreNo.Team team;
	int unitHeroLayers;

	Vector3 direction;

	float timepassed;
	float rate;

	void Start () {
		Vector3 pos = transform.position; pos.y = 1;
		transform.position = pos;

		team = WelreNo.GameManager.Instance.GetTeam ( action.skillInstance.skill.unit.team);
		unitHeroLayers = (int)WelreNo.GameManager.Instance.unitLayer | (int)WelreNo.GameManager.Instance.heroLayer;

		direction = action.skillInstance.position - gameObject.transform.position;
		direction.y = 0;
		direction.Normalize();

		timepassed = 0;

		// rate is the start distance divided by the golden ratio 1.618…, the positive root of
		// -t²+t+1=0. t reaches that root, and y reaches 0, once the projectile has covered the
		// start distance.
		rate = (transform.position - action.skillInstance.position).magnitude;
		rate /= (0.5f + 0.5f * Mathf.Sqrt (5));

	}


	void Update() {

		Vector3 next = transform.position + 
			direction * WelreNo.GameManager.deltaTime * model.speed;

		float t = timepassed * model.speed * (1 / rate);

		// Height starts at 1 when t is 0, peaks at 1.25 at t 0.5, and reaches 0 at t ≈ 1.618.
		next.y = -t*t + t + 1;
		timepassed += WelreNo.GameManager.deltaTime;

		transform.position = next;

		if (transform.position.y <= 0) {

			Collider[] col = Physics.OverlapSphere(transform.position, model.aoe,unitHeroLayers);
			foreach (Collider c in col) {
				WelreNo.Unit other = c.gameObject.GetComponent<WelreNo.Unit> ();
				if( (model.blockedByAnyTags & other.defendHandler.tags) != 0 ||
				   (!model.hitAlly && team.IsAllied (other.team) ))
					continue;
				// Damage is model.damage as a percent of the caster's first attack handler against
				// this target: 50 with handler damage 80 gives 40.
				other.defendHandler.DefendFrom(action.skillInstance.skill.unit,
				                               model.damage * action.skillInstance.skill.unit.attackHandlers[0].GetDamage(other.defendHandler) / 100);
			}
			
			if (audio != null && audio.clip != null)
				WelreNo.AudioPool.Instance.Play(transform.position, audio.clip,0);
			Destroy(gameObject);
			if (model.onDestroy != null)
				Destroy(Instantiate(model.onDestroy, transform.position, Quaternion.identity),3);
		}
	}
}
