/*
 * Meteor launched downward at 30 units per second on start. Once below y 0, it damages units
 * within model.radius and destroys itself.
 */
using UnityEngine;


[RequireComponent (typeof(Rigidbody))]
public class DoDamageByCollider : MonoBehaviour {
	public WelreNo.ScriptEngine.Action action;
	public DropMeteorStorm model;
	
	// Use this for initialization
	void Start () {
		Rigidbody rb = GetComponent<Rigidbody>();
		
		rb.AddForce(0, -30, 0, ForceMode.VelocityChange);
	}
	
	// Update is called once per frame
	void Update (){
		if(transform.position.y < 0){
			
			// Only the unit layer is queried, so heroes are not hit; allies are hit only when
			// hurtAlly is set.
			Collider[] col = Physics.OverlapSphere(transform.position, 
			                                       model.radius,
			                                       (int)WelreNo.GameManager.Instance.unitLayer);
			
			
			WelreNo.Team team = WelreNo.GameManager.Instance.GetTeam(action.skillInstance.skill.unit.team);
			foreach (Collider c in col){
				WelreNo.Unit other = c.gameObject.GetComponent<WelreNo.Unit> ();
				WelreNo.DefendHandler dh = other.defendHandler;
				if(model.hurtAlly || !team.IsAllied(other.team)){
					// Damage is model.damage as a percent of the caster's first attack handler
					// damage against this unit.
					dh.DefendFrom(action.skillInstance.skill.unit,model.damage * action.skillInstance.skill.unit.attackHandlers[0].GetDamage(dh) / 100);
				}
			}
			
			Destroy(gameObject);
		}
		
		
	}
	
}
