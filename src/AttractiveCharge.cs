/*
 * Dashes the caster toward the order position while a grab component rides along. OnEnter adds an
 * AOEGrabUnits component to the caster and hands it the running action and this model. It then
 * applies a horizontal impulse toward the target point and stops the move handler. OnLeave zeroes
 * the caster's velocity and destroys the component, and OnEnd removes the action.
 */
using UnityEngine;
using WelreNo;
using WelreNo.ScriptEngine;

[System.Serializable]
public class AttractiveCharge : ActionModel
{
    public float force;
    public float rangeGrab;
    public int blockedByAnyTag;

    /// <summary>
    /// Holds the component added in OnEnter so that OnLeave can destroy it.
    /// </summary>
    private AOEGrabUnits gu;

    public AttractiveCharge()
    {
    }

    public void Init(float duration, float f, float r, int bbat)
    {
        Init(duration);
        force = f;
        rangeGrab = r;
        blockedByAnyTag = bbat;
    }

    public override void OnEnter(Action action)
    {
        Unit unit = action.skillInstance.skill.unit;
        Vector3 direction = action.skillInstance.position - unit.transform.position;

        gu = unit.gameObject.AddComponent<AOEGrabUnits>();
        gu.action = action;
        gu.model = this;
        // y is cleared before normalizing, so the dash stays horizontal with magnitude force
        // regardless of any height difference.
        direction.y = 0;
        unit.rigidbody.AddForce(direction.normalized * force, ForceMode.Impulse);

        unit.moveHandler.Stop();
    }

    public override void OnLeave(Action action)
    {
        // Zeroing the velocity ends the dash when the action leaves, however far the impulse would
        // have carried the caster.
        action.skillInstance.skill.unit.rigidbody.velocity = Vector3.zero;
        Object.Destroy(gu);
    }

    public override void OnEnd(SkillInstance.Pipeline pipe)
    {
        pipe.RemoveAction();
    }
}
