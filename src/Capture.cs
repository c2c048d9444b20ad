/*
 * Tracks units carrying out an Action order on this trigger and captures it once enough time
 * builds up. OnAction queues a unit only for a main building whose parent BuildingsSystem allows
 * capture. Update drops units whose first order no longer targets this object, then advances the
 * timer. On capture, OnCaptured messages and registers each building, and the parent receives
 * "captureFinish". OnGUI draws the progress bar while any unit is queued.
 */
using System.Collections.Generic;
using UnityEngine;
using WelreNo;

public class Capture : Trigger {

	private GameManager gm = null;

	public float captureTime = 1.0f;
	public int maxHeroes = 1;

	private float timeLapsed = 0.0f;

	public GameObject[] buildings;
	public bool capturedAtStart = false;

	public Texture2D bgCapturingTexture;
	public Texture2D capturingTexture;

	public bool ProductRessource =false;
	public bool CanSpawnTuret =false;
	public bool radarBuilding =false;
	public bool m_bMainBuilding = false;

	private List<Unit> units = new List<Unit>();
	private bool captured = false;
	
	public override void OnAction(Unit unit) {
		if (!captured && !units.Contains(unit) && transform.parent.GetComponent<BuildingsSystem>().CanCapture() && m_bMainBuilding) {
			units.Add(unit);
		}
	}

	protected override void Start () {
		base.Start();
		gm = GameManager.Instance;
		if(capturedAtStart)	{ OnCaptured(); captured = true; enabled = false; }
	}
	
	void Update () {
		if (units.Count > 0) {
			// Loops over a copy so units can be removed from the list during the loop.
			Unit[] units = this.units.ToArray();
			for (int i = 0; i < units.Length; i++) {
				if (units[i].orders.Count == 0 || units[i].orders[0].type != Order.Type.Action || units[i].orders[0].target != gameObject) {
					this.units.Remove(units[i]);
				}
			}
			if (this.units.Count == 0) return;
			
			// The rate scales with the unit count, capped at maxHeroes; e.g. 3 units, maxHeroes 2
			// and captureTime 1 capture after 0.5 s. timeLapsed is not reset when every unit
			// leaves, so partial progress is kept.
			timeLapsed += Time.deltaTime * Mathf.Clamp(this.units.Count, 0, maxHeroes);
			if (timeLapsed >= captureTime) {
				OnCaptured();

				transform.parent.gameObject.SendMessage("captureFinish",SendMessageOptions.DontRequireReceiver);

				captured = true;
				this.units.Clear();
				enabled = false;
			}
		}
	}

	protected void OnGUI() {
		if (units.Count > 0) {
			float fill = timeLapsed / captureTime;
			float width = Screen.width * 0.15f;
			Vector3 pos = Camera.mainCamera.WorldToScreenPoint(transform.position);
			GUI.DrawTextureWithTexCoords(new Rect(pos.x - width * 0.5f, Screen.height - pos.y, width, 20.0f){width = width * fill}, capturingTexture, new Rect(0f, 0f, fill, 1f));
		}
	}

	protected void OnCaptured() {
		for (int i = 0; i < buildings.Length; i++) {
			buildings[i].SendMessage("Captured", SendMessageOptions.DontRequireReceiver);

			gm.AddBuilding(buildings[i]);
		}
	}

	public void ForceCapture() {
		captured = true;
		this.units.Clear();
	}
}
