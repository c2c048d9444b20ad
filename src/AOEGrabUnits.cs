/*
 * Each frame, moves every unit or hero collider within the model's grab range onto this object's
 * position, unless the unit's defend tags share a bit with the model's blocking mask.
 */
using UnityEngine;




public class AOEGrabUnits : MonoBehaviour {
	
	public WelreNo.ScriptEngine.Action action;
	public AttractiveCharge model;
	
	int unitHeroLayers;
	
	void Start () {
		unitHeroLayers = (int)WelreNo.GameManager.Instance.unitLayer | (int)WelreNo.GameManager.Instance.heroLayer;
	}
	
	
	void Update() {
		
		Collider[] col = Physics.OverlapSphere(transform.position, model.rangeGrab,unitHeroLayers);
		foreach (Collider c in col) {
			WelreNo.Unit other = c.gameObject.GetComponent<WelreNo.Unit> ();
			if((other.defendHandler.tags & model.blockedByAnyTag) == 0)
				c.gameObject.transform.position = transform.position;
		}
	}
}
