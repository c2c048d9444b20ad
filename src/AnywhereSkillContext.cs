/*
 * Lets a skill be cast at any point on the ground plane. A left click projects the mouse ray onto
 * the plane y = 0 and, if the skill held in data can be cast there, casts it and sets cancel. A
 * right click sets cancel without casting. Leaving the context calls the skill's OnBlur.
 */
using UnityEngine;

public class AnywhereSkillContext : WelreNo.InputContext {
	private int unitHeroLayers;
	private int groundLayer;
	
	public AnywhereSkillContext () : base ("SkillContext", WelreNo.InputContext.Type.Foreground) {
		unitHeroLayers = Singleton<WelreNo.GameManager>.Instance.unitLayer | Singleton<WelreNo.GameManager>.Instance.heroLayer;
		groundLayer = Singleton<WelreNo.GameManager>.Instance.groundLayer;
	}
	
	public override object Clone () {
		return new AnywhereSkillContext ();
	}
	
	public override bool OnGUI () {
		// While timeScale is zero, every event except Layout and Repaint goes unhandled, so clicks
		// do nothing during a pause.
		if (gameManager.timeScale == 0 && Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint) {
			return false;
		}
		
		if (Event.current.isMouse) {
			WelreNo.ScriptEngine.Skill skill = data as WelreNo.ScriptEngine.Skill;
			
			if (Input.GetMouseButtonDown (0)) {
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				
				if (ray.direction.y != 0) {
					// Solves origin.y + t * direction.y = 0 for t. For example, origin y 10 and
					// direction y -0.5 give t = 20, the point where the ray meets y = 0; the y !=
					// 0 test keeps a horizontal ray from dividing by zero.
					Vector3 point = ray.origin - (ray.origin.y / ray.direction.y) * ray.direction;
					
					Vector2 targetForward = Vector2.up;
					Vector2 attacker2Dposition = new Vector2 (point.x - skill.unit.transform.position.x, point.z - skill.unit.transform.position.z);
					
					if (skill.CanCast (point, null)) {
						skill.Cast (point, null);
						cancel = true;
					}
				}
				
				// The left click counts as handled even when the ray misses the plane or the cast
				// is refused.
				return true;
			} else if (Input.GetMouseButtonDown (1)) {
				cancel = true;
				return true;
			}
		}
		
		return false;
	}
	
	public override void OnLeave () {
		(data as WelreNo.ScriptEngine.Skill).OnBlur();
	}
}
