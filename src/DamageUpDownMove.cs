/*
 * Projectile that rises for two seconds, then falls from 30 units above the skill position onto it
 * over one second, dealing flat damage in an area on landing. Hits skip units with a blocking tag
 * and, unless hitAlly is set, allies. On impact it plays its clip, spawns the model's effect, then
 * destroys itself.
 */
using UnityEngine;

public class DamageUpDownMove : MonoBehaviour {
	public WelreNo.ScriptEngine.Action action;
	public DamageUpDownMoveAction model;
	
	WelreNo.Team team;
	int unitHeroLayers;

	float upperY;
	Vector3 direction;
	float startTime;

	// Use this for initialization
	void Start () {

		team = WelreNo.GameManager.Instance.GetTeam (action.skillInstance.skill.unit.team);
		unitHeroLayers = (int)WelreNo.GameManager.Instance.unitLayer | (int)WelreNo.GameManager.Instance.heroLayer;

		if (action.skillInstance.target != null) {
			direction = action.skillInstance.target.transform.position - transform.position;
		} else {
			direction = (action.skillInstance.position - transform.position);
		}

		direction.y = 0;
		transform.LookAt (transform.position + Vector3.up);
		startTime = Time.time;
	}

	// Update is called once per frame
	void Update () {

		// Rising phase: each frame it lerps from its current position with fraction elapsed/2, so
		// at 1 s it moves 15 units that frame and the climb speeds up over time.
		if ((Time.time - startTime) <= 2) {

			float distCovered = (Time.time - startTime) * 1;
			float fracJourney = distCovered / 2;

			transform.position = Vector3.Lerp (transform.position, transform.position + Vector3.up * 30, fracJourney);
		} else if ((Time.time - startTime)  > 2) {

			float distCovered = (Time.time - startTime - 2) * 1;
			float fracJourney = distCovered / 1;

			// Falling phase: the fraction is seconds past 2, so at 2.5 s it sits 15 units above
			// the target; Lerp caps the fraction at 1, reaching the target at 3 s.
			transform.position = Vector3.Lerp (action.skillInstance.position + Vector3.up * 30, action.skillInstance.position, fracJourney);

			// Landing is tested against the target position's height, while the blast centre is
			// flattened to y 0.
			if(transform.position.y <= action.skillInstance.position.y){

				Vector3 explosionPos = new Vector3(transform.position.x, 
				                             0, transform.position.z);

				Collider[] col = Physics.OverlapSphere(explosionPos, model.aoe,unitHeroLayers);
				foreach (Collider c in col) {
					WelreNo.Unit other = c.gameObject.GetComponent<WelreNo.Unit> ();
					if( (model.blockedByAnyTags & other.defendHandler.tags) != 0 ||
					   (!model.hitAlly && team.IsAllied (other.team) ))
						continue;
					other.defendHandler.DefendFrom(action.skillInstance.skill.unit,model.damage);
				}
				
				if (audio != null && audio.clip != null)
					WelreNo.AudioPool.Instance.Play(explosionPos,audio.clip,0);

				// The spawned effect is destroyed 3 seconds later.
				if (model.onDestroy != null)
					Destroy(Instantiate(model.onDestroy,explosionPos, Quaternion.identity),3);

				Destroy(gameObject);
			}

		}
	}


}
