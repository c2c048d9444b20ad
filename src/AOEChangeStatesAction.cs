/*
 * Gives a ChangeStatesStatus for each accepted unit within aoe of a chosen centre. Init stores the
 * settings. OnEnter picks the centre from position: the caster, the order target or the order
 * position. It then queries the unit and hero layers and filters out units with blocked tags and,
 * unless hitAlly is set, allied units. OnEnd asks the pipeline to loop the action instead of
 * removing it.
 */
using UnityEngine;
using WelreNo;
using WelreNo.ScriptEngine;

[System.Serializable]
public class AOEChangeStatesAction : ActionModel
{
    public enum Position
    {
        Myself,
        OrderTarget,
        OrderPosition
    }

    public bool hitAlly;
    public int blockedByAnyTags;
    public float aoe;
    public int states;
    public int position;

    public void Init(float duration, bool ha, int bbat, float aoe, int s, int p)
    {
        Init(duration);
        hitAlly = ha;
        blockedByAnyTags = bbat;
        this.aoe = aoe;
        states = s;
        position = p;
    }

    public override void OnEnter(Action action)
    {
        Unit unit = action.skillInstance.skill.unit;

        Vector3 pos = Vector3.zero;
        // position holds a Position value as an int. Any other number leaves the centre at
        // Vector3.zero.
        if (position == (int)Position.Myself)
            pos = unit.transform.position;
        else if (position == (int)Position.OrderTarget)
        {
            // With OrderTarget and no target, the whole action does nothing.
            if (action.skillInstance.target == null)
                return;
            pos = action.skillInstance.target.transform.position;
        }
        else if (position == (int)Position.OrderPosition)
            pos = action.skillInstance.position;

        Collider[] cols = Physics.OverlapSphere(pos, aoe, (int)Singleton<GameManager>.Instance.unitLayer | (int)Singleton<GameManager>.Instance.heroLayer);
        Team team = Singleton<GameManager>.Instance.GetTeam(unit.team);
        foreach (Collider col in cols)
        {
            Unit u = col.collider.gameObject.GetComponent<Unit>();
            if ((blockedByAnyTags & u.defendHandler.tags) != 0)
                continue;

            if (hitAlly == false && team.IsAllied(u.team) == true)
                continue;

            // The status component is added to the caster's GameObject, while Init is handed the
            // hit unit u. One cast can therefore attach several statuses to the caster.
            ChangeStatesStatus cs = action.skillInstance.skill.unit.gameObject.AddComponent<ChangeStatesStatus>();
            cs.Init(u, duration, states);
            // action.data is replaced on each pass, so after the loop it holds only the status
            // made for the last accepted unit.
            action.data = new object[] { cs };
        }
    }

    public override void OnEnd(SkillInstance.Pipeline pipe)
    {
        pipe.LoopAction();
    }
}
