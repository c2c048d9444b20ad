/*
 * Each GUI pass, moves the area preview to where the mouse ray first meets a unit, hero or ground
 * collider, held 0.1 above the ground plane.
 */
using UnityEngine;
using WelreNo;
using WelreNo.ScriptEngine;

public class AOEPreview : Preview {	

	int raycastMask;

	void OnEnable()
	{
		toDeactivate = false;
		// Each layer field is cast to int and OR-ed into one mask, so the raycast hits only those
		// three layers.
		raycastMask = (int)GameManager.Instance.unitLayer | (int)GameManager.Instance.heroLayer | (int)GameManager.Instance.groundLayer;
		
	}
	
	public override void OnGUI()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		
		if(Physics.Raycast(ray, out hit, Mathf.Infinity, raycastMask))
		{
			transform.position = new Vector3(hit.point.x, 0.1f, hit.point.z);
		}
		else
		{
			// With no hit, the preview is parked far above the scene and stays active.
			transform.position = Vector3.up*100000;
		}
	}

}
