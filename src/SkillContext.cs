/*
 * Foreground context for aiming the skill held in data. A left press raycasts against ground,
 * units and heroes. It passes the hit point, plus the GameObject when a unit or hero is hit, to
 * CanCast, and if the cast is allowed it casts and then cancels the context. A right press cancels
 * without casting, and OnLeave lets the skill react through OnBlur.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using UnityEngine;

public class SkillContext : InputContext
{
    private int unitHeroLayers;
    private int groundLayer;

    public SkillContext() : base("SkillContext", Type.Foreground)
    {
        unitHeroLayers = (int)Singleton<GameManager>.Instance.unitLayer | (int)Singleton<GameManager>.Instance.heroLayer;
        groundLayer = (int)Singleton<GameManager>.Instance.groundLayer;
    }

    public override object Clone()
    {
        return new SkillContext();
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
                if (Physics.Raycast(ray, out hit, float.PositiveInfinity, groundLayer | unitHeroLayers))
                {
                    // Turns the layer index into a one-bit mask and compares it with each mask.
                    // Ground hits therefore leave go null while still supplying a point.
                    if (1 << hit.collider.gameObject.layer == (int)Singleton<GameManager>.Instance.unitLayer ||
                        1 << hit.collider.gameObject.layer == (int)Singleton<GameManager>.Instance.heroLayer)
                        go = hit.collider.gameObject;

                    pos = hit.point;
                }
                else
                    pos = Vector3.zero;

                // When the ray misses, Vector3.zero is passed as the point.
                if (skill.CanCast(pos, go) == true)
                {
                    skill.Cast(pos, go);
                    
                    // Only a successful cast ends the context. A refused cast still consumes the
                    // click, and the context stays active for another try.
                    cancel = true;
                }

                return true;
            }
            else if (Input.GetMouseButtonDown(1))
            {
                cancel = true;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// data must hold a Skill here too.
    /// </summary>
    public override void OnLeave()
    {
        (data as Skill).OnBlur();
    }
}
