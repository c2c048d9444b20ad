/*
 * Each GUI pass, moves a dot preview to the point under the mouse and colours it green or grey
 * according to whether the skill can be cast there. A unit or hero under the mouse is passed as
 * the target, and ground counts as no target.
 */
using UnityEngine;

using WelreNo;
using WelreNo.ScriptEngine;

public class DotPreview : Preview {
	
	int raycastMask;
	Renderer dotRenderer;
	
	void OnEnable()
	{
		toDeactivate = false;
		raycastMask = (int)GameManager.Instance.unitLayer  | (int)GameManager.Instance.heroLayer | (int)GameManager.Instance.groundLayer;
		// Takes the first Renderer found on this object or its children and tints it each frame.
		dotRenderer = GetComponentInChildren<Renderer>();
	}
	
	public override void OnGUI()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		GameObject target = null;
		
		if(Physics.Raycast(ray, out hit, Mathf.Infinity, raycastMask))
		{
			// Shifting one bit by the hit layer gives that layer's mask bit, which is compared
			// with the unit and hero masks. A ground hit leaves the target null.
			if(1 << hit.collider.gameObject.layer == (int)GameManager.Instance.unitLayer | 1 << hit.collider.gameObject.layer == (int)GameManager.Instance.heroLayer)
			{
				target = hit.collider.gameObject;
			}
			
			transform.position = new Vector3(hit.point.x, 0.1f, hit.point.z);
		}
		else
		{
			// Parked far above the scene when nothing is hit, and CanCast is still asked about
			// that far position.
			transform.position = Vector3.up*100000;
		}
		
		if(skill.CanCast(transform.position, target))
		{
			// Reading renderer.material gives this object its own material copy, so only this dot
			// is tinted.
			dotRenderer.material.color = Color.green;
		}
		else
		{
			dotRenderer.material.color = Color.grey;
		}
	}
	
}
