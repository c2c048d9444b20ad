/*
 * Grants the caster an attack bonus for the action's lifetime. OnEnter attaches an AvatarStatus
 * carrying duration and attackBonus and stores it in action.data. OnLeave destroys that status, so
 * OnEnter must run before OnLeave. OnEnd removes the action.
 */
using UnityEngine;
using WelreNo;
using WelreNo.ScriptEngine;

[System.Serializable]
public class Avatar : ActionModel
{
    public float attackBonus;

    public void Init(float duration, float q)
    {
        Init(duration);
        attackBonus = q;
    }

    public override void OnEnter(Action action)
    {
        AvatarStatus avatar = action.skillInstance.skill.unit.gameObject.AddComponent<AvatarStatus>();
        avatar.Init(action.skillInstance.skill.unit, duration, attackBonus);
        action.data = new object[] { avatar };
    }

    public override void OnLeave(Action action)
    {
        // data[0] is the status stored by OnEnter. The cast to Status hands that component itself
        // to Destroy.
        Object.Destroy(action.data[0] as Status);
    }

    public override void OnEnd(SkillInstance.Pipeline pipe)
    {
        pipe.RemoveAction();
    }
}
