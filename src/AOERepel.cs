/*
 * Pushes nearby units away from the caster and halts them when the action leaves. OnEnter needs
 * Init to have created the targets list. It finds unit and hero colliders within aoe of the
 * caster, filters them by blocked tags and alliance, and gives each one a horizontal impulse of
 * size force pointing away from the caster. It remembers each pushed GameObject so that OnLeave
 * can zero their velocities. OnEnd removes the action.
 */
using UnityEngine;
using System.Collections.Generic;
using WelreNo;
using WelreNo.ScriptEngine;

[System.Serializable]
public class AOERepel : ActionModel
{
    public float force;
    public bool hitAlly;
    public int blockedByAnyTag;
    public float aoe;
    /// <summary>
    /// Filled by OnEnter and read by OnLeave. The field lives on the model, so it is shared across
    /// casts that use this model.
    /// </summary>
    private List<GameObject> targets;

    public void Init(float duration, float f, bool ha, int bbat, float aoe)
    {
        Init(duration);
        force = f;
        hitAlly = ha;
        blockedByAnyTag = bbat;
        this.aoe = aoe;
        targets = new List<GameObject>();
    }

    public override void OnEnter(Action action)
    {
        Unit unit = action.skillInstance.skill.unit;
        Collider[] cols = Physics.OverlapSphere(unit.transform.position, aoe, (int)Singleton<GameManager>.Instance.unitLayer | (int)Singleton<GameManager>.Instance.heroLayer);
        Team team = Singleton<GameManager>.Instance.GetTeam(unit.team);
        // Only this cast's units are kept, to be halted when it ends.
        targets.Clear();
        foreach (Collider col in cols)
        {
            Unit u = col.gameObject.GetComponent<Unit>();
            if ((blockedByAnyTag & u.defendHandler.tags) != 0)
                continue;

            if (hitAlly == false && team.IsAllied(u.team) == true)
                continue;

            // The caster, when allies are hit, is inside the sphere too; its direction is zero, so it
            // gets no push.
            Vector3 direction = col.gameObject.transform.position - unit.transform.position;
            // Flattening y keeps the push on the ground plane. Normalizing afterwards makes its
            // strength equal to force whatever the distance.
            direction.y = 0;
            col.gameObject.rigidbody.AddForce(direction.normalized * force, ForceMode.Impulse);
            targets.Add(col.gameObject);
        }
    }

    public override void OnLeave(Action action)
    {
        // Under Unity's overloaded ==, destroyed objects compare equal to null, so units removed
        // since the push are skipped.
        foreach (GameObject go in targets)
            if (go != null)
                go.rigidbody.velocity = Vector3.zero;
    }

    public override void OnEnd(SkillInstance.Pipeline pipe)
    {
        pipe.RemoveAction();
    }
}
