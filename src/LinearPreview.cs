/*
 * Shows a line preview that starts at the caster and turns to face the point where the mouse ray
 * meets the y = 0 plane.
 */
using UnityEngine;
using WelreNo;
using WelreNo.ScriptEngine;

public class LinearPreview : Preview
{	
	int raycastMask;

	void Start()
	{
		// A z scale equal to the skill range stretches the preview to the full cast length, and
		// the y scale of 0 flattens it.
		transform.localScale = new Vector3(1, 0, skill.range);
	}

	void OnEnable()
	{
		toDeactivate = false;
		
	}
	
	public override void OnGUI()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

		// A ray with no vertical component never crosses the plane, so the preview keeps its last
		// angle.
		if(ray.direction.y != 0)
		{
			// Moves along the ray until y reaches 0. With an origin height of 10 and a direction y
			// of -0.5, the step is 20 units along the direction.
			Vector3 hit = ray.origin - ray.origin.y/ray.direction.y * ray.direction;
			Vector2 v1 = Vector3.up;
			Vector2 v2 = new Vector2(hit.x -  skill.unit.transform.position.x, hit.z -  skill.unit.transform.position.z);
			
			// Vector3.up becomes (0,1) as a Vector2, and the angle is measured from it to the
			// caster-to-mouse vector in the x-z plane.
			transform.localEulerAngles = new Vector3(0, Utility.RelativeAngle(v1, v2, Vector3.up), 0);
			transform.position = skill.unit.transform.position;
		}
	}
	
}
