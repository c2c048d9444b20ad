/*
 * Each GUI pass, moves the turret preview onto the point the mouse ray hits on the layer named
 * BaseTurret and colours it green or grey according to CanCast. The collider that was hit is
 * passed as the target.
 */
using UnityEngine;

using WelreNo;
using WelreNo.ScriptEngine;

public class TurretPreview : Preview {
	
	int raycastMask;
	
	void OnEnable()
	{
		toDeactivate = false;
		// Builds a one-layer mask from the layer's name, so only objects on that layer can be hit.
		raycastMask = 1 << LayerMask.NameToLayer("BaseTurret");
		
	}
	
	public override void OnGUI()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		GameObject target = null;
		
		if(Physics.Raycast(ray, out hit, Mathf.Infinity, raycastMask))
		{
			
			target = hit.collider.gameObject;			
			// Keeps the hit point's full height, unlike the previews that flatten it to 0.1.
			transform.position = hit.point;

		}
		else
		{
			transform.position = Vector3.up*100000;
		}
		
		if(skill.CanCast(transform.position, target))
		{
			// Tints this object's own renderer. Reading material makes a copy for this object
			// only.
			renderer.material.color = Color.green;
		}
		else
		{
			renderer.material.color = Color.grey;
		}
	}
	
}
