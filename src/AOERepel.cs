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

    /// <summary>
    /// Pushes every unit and hero around the caster outward with an impulse along the ground plane.
    /// </summary>
    public override void OnEnter(Action action)
    {
        Unit unit = action.skillInstance.skill.unit;
        Collider[] cols = Physics.OverlapSphere(unit.transform.position, aoe, (int)Singleton<GameManager>.Instance.unitLayer | (int)Singleton<GameManager>.Instance.heroLayer);
        foreach (Collider col in cols)
        {
            // The caster is inside the sphere too; its direction is zero, so it gets no push.
            Vector3 direction = col.gameObject.transform.position - unit.transform.position;
            direction.y = 0;
            col.gameObject.rigidbody.AddForce(direction.normalized * force, ForceMode.Impulse);
            targets.Add(col.gameObject);
        }
    }

    public override void OnLeave(Action action)
    {
        // Halts all pushed units when the action ends, so the knockback lasts only for the
        // action's duration.
        foreach (GameObject go in targets)
            go.rigidbody.velocity = Vector3.zero;
    }

    public override void OnEnd(SkillInstance.Pipeline pipe)
    {
        pipe.RemoveAction();
    }
}
