/*
 * Adds a DefensiveShieldStatus to the caster for the duration of the action and removes it again
 * in OnLeave. The status is passed between the two calls through action.data.
 */
using UnityEngine;
using WelreNo.ScriptEngine;
using WelreNo;

[System.Serializable]
public class DefensiveShield : ActionModel
{
	public float quantity;

	public void Init(float duration, float q)
	{
		base.Init(duration);
		quantity = q;
	}
	
	public override void OnEnter(Action action)
	{
		// ajout du status defensiveshield
		DefensiveShieldStatus instance = action.skillInstance.skill.unit.gameObject.AddComponent<DefensiveShieldStatus>();
		// The status gets the caster, the shield quantity and this action's duration.
		instance.Init(action.skillInstance.skill.unit, quantity, duration);
		// Stored per action rather than on the model, so OnLeave destroys the status this very
		// action made.
		action.data = new object[]{instance};
	}
	
	public override void OnLeave(Action action)
	{
		//destroy the status
		Destroy(action.data[0] as Status);
	}
	
	public override void OnEnd(SkillInstance.Pipeline pipe)
	{
		pipe.RemoveAction();
	}

}
