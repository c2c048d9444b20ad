/*
 * Applies a states value to the caster through a ChangeStatesStatus that OnEnter adds and keeps in
 * action.data. OnLeave destroys that component, and OnEnd removes the action.
 */
using UnityEngine;
using WelreNo;
using WelreNo.ScriptEngine;

[System.Serializable]
public class ChangeStates : ActionModel
{
    public int states;

    public void Init(float duration, int q)
    {
        Init(duration);
        states = q;
    }

    public override void OnEnter(Action action)
    {
        ChangeStatesStatus changeStatesStatus = action.skillInstance.skill.unit.gameObject.AddComponent<ChangeStatesStatus>();
        changeStatesStatus.Init(action.skillInstance.skill.unit, duration, states);

        action.data = new object[] { changeStatesStatus };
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
