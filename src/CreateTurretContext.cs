/*
 * Input context for placing a turret; the turret field must be set before OnEnter. On entry it
 * spawns the turret's preview, copies its texture into the towerOff and towerOn materials, and
 * asks each captured building to show its turret positions. Each GUI event moves the preview under
 * the mouse, tinting it towerOn over a "turretPosition" collider and towerOff elsewhere. A left
 * press and release on the same position builds there. OnLeave hides the positions again and
 * destroys the preview.
 */
using UnityEngine;

public class CreateTurretContext : WelreNo.InputContext {
	public WelreNo.GameManager.Turret turret;
	
	private GameObject focusBase;
	
	private WelreNo.GameManager gm;
	
	private GameObject preview;
	
	public CreateTurretContext () : base ("CreateTurretContext", WelreNo.InputContext.Type.Foreground) {}
	
	public override object Clone () {
		return new CreateTurretContext ();
	}
	
	public override void OnEnter () {
	
		gm = Singleton<WelreNo.GameManager>.Instance;
	
		// Spawned at y = 100000 so it stays out of view until the first raycast moves it.
		preview = Object.Instantiate (turret.preview, new Vector3 (0, 100000, 0), Quaternion.identity) as GameObject;
		gm.sellSettings.towerOff.mainTexture = preview.GetComponentInChildren<Renderer>().sharedMaterial.mainTexture;
		gm.sellSettings.towerOn.mainTexture = preview.GetComponentInChildren<Renderer>().sharedMaterial.mainTexture;

		
		for (int i = 0; i < gm.buildingCaptured.Count; i++) {
			gm.buildingCaptured[i].SendMessage ("ShowTuretPosition" ,SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Gives every renderer under preview the same shared material.
	/// </summary>
	private void SetMatToMesh (GameObject go , Material m) {
		Renderer[] r = preview.GetComponentsInChildren<Renderer> ();
		
		foreach (Renderer rr in r) {
			rr.sharedMaterial = m;
		}
	}
	
	public override void OnLeave () {
		for (int i = 0; i < gm.buildingCaptured.Count; i++) {
			gm.buildingCaptured[i].SendMessage ("StopShowTuretPosition" ,SendMessageOptions.DontRequireReceiver);
		}

		Object.Destroy (preview);
	}

	public override bool OnGUI () {
		if (gm.timeScale == 0 && Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint) {
			return false;
		}
		
		// A right press ends placement at any point.
		if (Event.current.type == EventType.MouseDown && Event.current.button == 1) {
			cancel = true;
			return true;
		}
		
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit = new RaycastHit ();
		
		if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
			// Off a position the preview follows the raw hit point; on one it snaps to the
			// collider's own position.
			if (hit.collider.gameObject.tag != "turetPosition") {
				preview.transform.position = hit.point;
				
				SetMatToMesh (preview , gm.sellSettings.towerOff);
			} else {
				preview.transform.position = hit.collider.transform.position;
				SetMatToMesh (preview , gm.sellSettings.towerOn);
				
				// focusBase remembers the press, so a press on one position and a release on
				// another builds nothing.
				if (Event.current.type == EventType.MouseDown && Event.current.button == 0) {
					focusBase = hit.collider.gameObject;
					
					return true;
				} else if (Event.current.type == EventType.MouseUp && Event.current.button == 0) {
					if (focusBase == hit.collider.gameObject) {
						cancel = PositionSelected (hit.collider.gameObject);
					}
					
					return true;
				}
			}
			
			// Turns the preview one degree about y for each event that gets here: a raycast hit
			// that was not a left press or release over a position.
			preview.transform.localEulerAngles += Vector3.up;
		}
		
		return false;
	}
	
	/// <summary>
	/// Builds only when the position has no turret yet, charging turret.cost from resource 0 of the
	/// player's resource manager. The result becomes cancel, so placement ends unless Shift is held
	/// and another turret is still affordable. For example, 30 left and a cost of 40 gives 30 - 40
	/// &lt; 0, which ends placement even with Shift held.
	/// </summary>
	private bool PositionSelected (GameObject position) {
		BuildingPosition b = position.GetComponent<BuildingPosition> ();
		
		if (!b.m_pTuret) {
			gm.audioSources.newTurret.Play ();
			gm.resourceManagers [gm.playerResourceManagerConnector].resources [0] -= turret.cost;
			
			b.CreateTurret (turret.gameObject);
		}
		
		return !(Event.current.modifiers == EventModifiers.Shift) || (gm.resourceManagers [gm.playerResourceManagerConnector].resources [0] - turret.cost < 0);
	}
}
