/*
 * Applies a movement speed bonus. OnEnter attaches a MoveSpeedStatus with duration and
 * moveSpeedBonus to the caster and keeps it in action.data. OnLeave destroys it, and OnEnd removes
 * the action from the pipeline.
 */
using UnityEngine;
using WelreNo;
using WelreNo.ScriptEngine;

[System.Serializable]
public class ChangeMoveSpeed : ActionModel
{
    public float moveSpeedBonus;

    public void Init(float duration, float q)
    {
        Init(duration);
        moveSpeedBonus = q;
    }

    public override void OnEnter(Action action)
    {
        MoveSpeedStatus moveSpeedStatus = action.skillInstance.skill.unit.gameObject.AddComponent<MoveSpeedStatus>();
        moveSpeedStatus.Init(action.skillInstance.skill.unit, duration, moveSpeedBonus);

        // Stored so that OnLeave destroys this exact component rather than some other
        // MoveSpeedStatus on the unit.
        action.data = new object[] { moveSpeedStatus };
    }

    public override void OnLeave(Action action)
    {
        Object.Destroy(action.data[0] as Status);
    }

    public override void OnEnd(SkillInstance.Pipeline pipe)
    {
        pipe.RemoveAction();
    }
}
