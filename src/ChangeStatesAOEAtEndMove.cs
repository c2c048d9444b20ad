using UnityEngine;

/// <summary>
/// Lobs a projectile from its spawn point toward the skill's target position and, when it touches
/// the ground, gives the model's states for the model's duration to the units in its area.
/// </summary>
public class ChangeStatesAOEAtEndMove : MonoBehaviour {
	public WelreNo.ScriptEngine.Action action;
	public ChangeStatesThrowOnArea model;

	WelreNo.Team team;
	int unitHeroLayers;

	Vector3 direction;

	float timepassed;
	float rate;

	void Start () {
		// Starts at height 1 so the arc formula below begins at y = 1 when elapsed time is zero.
		Vector3 pos = transform.position; pos.y = 1;
		transform.position = pos;

		team = WelreNo.GameManager.Instance.GetTeam ( action.skillInstance.skill.unit.team);
		unitHeroLayers = (int)WelreNo.GameManager.Instance.unitLayer | (int)WelreNo.GameManager.Instance.heroLayer;

		direction = action.skillInstance.position - gameObject.transform.position;
		direction.y = 0;
		direction.Normalize();

		timepassed = 0;

		// Same arc as DoAOEDamageAtEndMove: y = -t*t + t + 1 lands at t of about 1.618 (the golden
		// ratio), which the rate turns into the throw distance at the given speed.
		rate = (transform.position - action.skillInstance.position).magnitude;
		rate /= (0.5f + 0.5f * Mathf.Sqrt (5));
	}

	void Update() {

		Vector3 next = transform.position + 
			direction * WelreNo.GameManager.deltaTime * model.speed;

		float t = timepassed * model.speed * (1 / rate);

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
				// The status sits on the unit it changes, and takes its states off when it ends.
				other.gameObject.AddComponent<ChangeStatesStatus>().Init(other, model.statesDuration, model.states);
			}
			
			if (audio != null && audio.clip != null)
				WelreNo.AudioPool.Instance.Play(transform.position, audio.clip,0);
			Destroy(gameObject);
			if (model.onDestroy != null)
				Destroy(Instantiate(model.onDestroy, transform.position, Quaternion.identity),3);
		}
	}
}
