/*
 * Homing projectile that flies at model.speed toward the skill's target while facing the main
 * camera. It destroys itself when the target is gone or within one unit. On arrival it heals if
 * the target has every heal tag, otherwise damages if it has every damage tag, otherwise does
 * nothing.
 */
using UnityEngine;



public class HeadSeeker : MonoBehaviour {
	
	public WelreNo.ScriptEngine.Action action;
	public HealDamageHeadSeeker model;
	
	// Update is called once per frame
	void Update () {
		
		transform.LookAt (Camera.mainCamera.transform);
		
		if( action.skillInstance.target == null ){
			Debug.Log ("TARGET DEAD");
			Destroy(gameObject);
			return;
		}
		
		Vector3 diff =  action.skillInstance.target.transform.position - gameObject.transform.position;
		
		
		// sqrMagnitude at most 1 means a distance of at most 1.
		if( diff.sqrMagnitude <= 1){
			if((action.skillInstance.target.defendHandler.tags & model.healAllRequiredTags) == model.healAllRequiredTags){
				// Healing is passed as negative damage.
				action.skillInstance.target.defendHandler.DefendFrom( action.skillInstance.skill.unit, -model.heal,true);
				Debug.Log("TARGET HEALED");
			}else if((action.skillInstance.target.defendHandler.tags & model.damageAllRequiredTags) == model.damageAllRequiredTags){
				action.skillInstance.target.defendHandler.DefendFrom( action.skillInstance.skill.unit,model.damage,true);
				Debug.Log("TARGET ATTACKED");
			}
			
			Destroy(gameObject);
		}
		else{
			transform.position +=  diff.normalized*model.speed*WelreNo.GameManager.deltaTime;
			transform.LookAt (Camera.mainCamera.transform);

		}
	}
	




	
	
}
