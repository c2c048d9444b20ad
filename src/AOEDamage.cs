/*
 * Deals area damage scaled from the caster's attack. OnEnter picks the centre the same way as
 * AOEChangeStatesAction and collects unit and hero colliders within aoe. It skips units with
 * blocked tags and, unless hitAlly is set, allied units, then calls DefendFrom on each remaining
 * unit. OnEnd loops the action in the pipeline.
 */
using UnityEngine;
using WelreNo;
using WelreNo.ScriptEngine;

[System.Serializable]
public class AOEDamage : ActionModel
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
    public float damage;
    public int position;

    public void Init(float duration, bool ha, int bbat, float aoe, float q, int p)
    {
        Init(duration);
        hitAlly = ha;
        blockedByAnyTags = bbat;
        this.aoe = aoe;
        damage = q;
        position = p;
    }

    public override void OnEnter(Action action)
    {
        Unit unit = action.skillInstance.skill.unit;

        Vector3 pos = Vector3.zero;
        // Unrecognised position values keep the centre at Vector3.zero. OrderTarget with no target
        // returns before any damage is dealt.
        if (position == (int)Position.Myself)
            pos = unit.transform.position;
        else if (position == (int)Position.OrderTarget)
        {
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

            // damage is a percentage of what the caster's first attack handler would deal to u.
            // For example, damage 150 with GetDamage returning 40 gives 150 * 40 / 100 = 60. The
            // caster needs at least one attack handler.
            u.defendHandler.DefendFrom(unit, damage * unit.attackHandlers[0].GetDamage(u.defendHandler) / 100);
        }
    }

    public override void OnEnd(SkillInstance.Pipeline pipe)
    {
        pipe.LoopAction();
    }
}
