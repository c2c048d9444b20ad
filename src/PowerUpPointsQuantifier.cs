/*
 * Adds a PowerUpPointsQuantifierStatus to the caster on entry and destroys it on leave. The
 * quantifier index and quantity go to the status, and that status is kept in action.data between
 * the two calls.
 */
using UnityEngine;
using WelreNo.ScriptEngine;
using WelreNo;

[System.Serializable]
public class PowerUpPointsQuantifier : ActionModel
{
	public int pointQuantifier;

	public float quantity;
	
	public void Init(float duration, int pq, float q)
	{
		Init(duration);
		pointQuantifier = pq;
		quantity = q;
	}
	
	public override void OnEnter(Action action)
	{
		PowerUpPointsQuantifierStatus instance = action.skillInstance.skill.unit.gameObject.AddComponent<PowerUpPointsQuantifierStatus>();
		// The status gets the caster, this action's duration, the quantifier index and the
		// quantity.
		instance.Init(action.skillInstance.skill.unit, duration, pointQuantifier, quantity);
		action.data = new object[]{instance};
	}
	
	public override void OnLeave(Action action)
	{
		// Destroys only the status this action added, kept in data slot 0.
		Destroy(action.data[0] as Status);
	}
	
	public override void OnEnd(SkillInstance.Pipeline pipe)
	{
        // Reset instead of removed, so each pipeline pass adds the power-up again.
        pipe.ResetAction();
	}
}
