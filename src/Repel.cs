/*
 * Pushes the skill's target straight away from the caster with one impulse when the action starts,
 * and stops it by zeroing its velocity when the action is left. Without a target, both steps do
 * nothing.
 */
using UnityEngine;
using WelreNo.ScriptEngine;
using WelreNo;

[System.Serializable]
public class Repel : ActionModel {


	public float force;
	public bool hitAlly;
	public int blockedByAnyTag;

	public void Init(float duration, float f, bool ha, int bbat)
	{
		Init(duration);
		this.force = f;
		this.hitAlly = ha;
		this.blockedByAnyTag = bbat;
	}

	public override void OnEnter (Action action)
	{
		if (action.skillInstance.target == null)
						return;

        Unit caster = action.skillInstance.skill.unit;
        // Height is dropped so the push is horizontal. For a target 3 units east and 1 unit up of
        // the caster, the direction becomes (1,0,0).
        Vector3 pushback = action.skillInstance.target.transform.position - caster.transform.position;
		pushback.y = 0f;
        
		// Normalizing makes the push depend only on force. If the target is right on the caster's
		// spot, the vector is zero and no push happens.
		action.skillInstance.target.rigidbody.AddForce(pushback.normalized * force, ForceMode.Impulse);
	}
	
	public override void OnLeave(Action action)
	{
		if (action.skillInstance.target == null)
						return;

		// Stopping here sets how far the target slides: only for as long as the action lasts.
		action.skillInstance.target.rigidbody.velocity = Vector3.zero;
	}

	public override void OnEnd (SkillInstance.Pipeline pipe)
	{
        pipe.RemoveAction();
	}


}
