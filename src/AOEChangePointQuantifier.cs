/*
 * Applies a one-off change to the point quantifiers of units around the cast position. OnEnter
 * collects unit and hero colliders within a sphere whose radius is the skill's AOE. It drops units
 * whose defend tags share a bit with blockedByAnyTags, and, when hitAlly is false, units allied to
 * the caster's team. It then adds value to the matching quantifiers of each remaining unit, and
 * OnEnd removes the action from the pipeline.
 */
using UnityEngine;
using WelreNo;
using WelreNo.ScriptEngine;

[System.Serializable]
public class AOEChangePointQuantifier : ActionModel
{
    public bool hitAlly;
    public int blockedByAnyTags;
    public int pointsQuantifier;
    public float value;

    public void Init(float duration, bool ha, int bbat, int pq, float q)
    {
        Init(duration);
        hitAlly = ha;
        blockedByAnyTags = bbat;
        pointsQuantifier = pq;
        value = q;
    }

    public override void OnEnter(Action action)
    {
        Collider[] cols = Physics.OverlapSphere(action.skillInstance.position, (float)action.skillInstance.skill.AOE, (int)Singleton<GameManager>.Instance.unitLayer | (int)Singleton<GameManager>.Instance.heroLayer);
        Team team = Singleton<GameManager>.Instance.GetTeam(action.skillInstance.skill.unit.team);
        foreach (Collider col in cols)
        {
            Unit unit = col.collider.gameObject.GetComponent<Unit>();
            // Tags are bit flags. With blockedByAnyTags 6 (binary 110) and unit tags 2 (010), the
            // AND is 2, so the unit is skipped. A mask of 0 blocks nothing.
            if ((blockedByAnyTags & unit.defendHandler.tags) != 0)
                continue;

            if (hitAlly == false && team.IsAllied(unit.team) == true)
                continue;

            // Every quantifier whose index equals pointsQuantifier receives value, not just the
            // first one.
            foreach (PointsQuantifier pq in unit.defendHandler.pointsQuantifiers)
                if (pq.index == pointsQuantifier)
                    pq.value += value;
        }
    }

    public override void OnEnd(SkillInstance.Pipeline pipe)
    {
        pipe.RemoveAction();
    }
}
