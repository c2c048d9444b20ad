/*
 * Foreground context for skills aimed at base turrets. A left press raycasts only against the
 * BaseTurret layer and casts on the hit turret when CanCast allows it, then cancels the context. A
 * right press cancels without casting, and OnLeave calls OnBlur on the skill held in data.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using UnityEngine;

public class SkillTurretContext : InputContext
{
    private int baseTurretLayer;

    public SkillTurretContext()
        : base("SkillTurretContext", Type.Foreground)
	{
        // NameToLayer gives a layer index, which is shifted into the one-bit mask that Raycast
        // expects.
        baseTurretLayer = 1 << LayerMask.NameToLayer("BaseTurret");
	}

    public override object Clone()
    {
        return new SkillTurretContext();
    }

    public override bool OnGUI()
    {
        // on pause, only layout and repaint
        if (gameManager.timeScale == 0.0f && Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint)
            return false;

        if (Event.current.isMouse)
        {
            Skill skill = data as Skill;

            if (Input.GetMouseButtonDown(0))
            {
                Vector3 pos;
                GameObject go = null;

                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, float.PositiveInfinity, baseTurretLayer))
                {
                    go = hit.collider.gameObject;
                    pos = hit.point;

                    // A miss or a refused cast falls through to return false. The click is then
                    // not consumed, and the context remains active.
                    if (skill.CanCast(pos, go) == true)
                    {
                        skill.Cast(pos, go);

                        cancel = true;

                        return true;
                    }
                }
            }
            else if (Input.GetMouseButtonDown(1))
            {
                cancel = true;
                return true;
            }

        }

        return false;
    }

    public override void OnLeave()
    {
        (data as Skill).OnBlur();
    }
}
