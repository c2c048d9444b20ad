/*
 * Pulls units toward this object, which sits at the centre of a sphere trigger. Start collects
 * units and heroes within the skill's AOE radius, skipping any with a blocking tag and, unless
 * hitAlly is set, allies of the caster's team. Trigger enter and exit add and remove units by the
 * same test. Update moves each held unit one step closer every frame.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (SphereCollider))]
public class AttractByCollider : MonoBehaviour {
	
	public WelreNo.ScriptEngine.Action action;
	public GravityHole model;

	WelreNo.Team team;
	List<WelreNo.Unit> prisonners= new List<WelreNo.Unit>();
	
	// Use this for initialization
	void Start () {
		 // The AOE is cast to int before the search, so an AOE of 3.7 searches a radius of 3.
		 Collider[] c = Physics.OverlapSphere(transform.position, (int)action.skillInstance.skill.AOE, (int)WelreNo.GameManager.Instance.unitLayer | (int)WelreNo.GameManager.Instance.heroLayer);
		team = WelreNo.GameManager.Instance.GetTeam (action.skillInstance.skill.unit.team);
		foreach (Collider other in c ){
			WelreNo.Unit m = other.gameObject.GetComponent<WelreNo.Unit>();
			Debug.Log( m );
			if(m == null || (model.blockedByAnyTags & m.defendHandler.tags) != 0 ||
			   (!model.hitAlly && team.IsAllied (m.team) ) )
				continue;
			Debug.Log ("SAdd"+m);
			prisonners.Add(m);
		}
	}
	
	// Update is called once per frame
	void Update () {
		for( int i=0;i < prisonners.Count; i ++){
			// Destroyed units compare equal to null in Unity, so they are removed, and i steps
			// back to revisit the slot that shifted down.
			if(prisonners[i] == null ){
				prisonners.RemoveAt (i);
				i--;
				continue;
			}
			Vector3 pos = gameObject.transform.position-prisonners[i].transform.position;
			Debug.Log("Upd"+prisonners[i]+"#"+Mathf.Clamp(Mathf.Log(pos.sqrMagnitude/25+1),0,5));
			// The step is the unit direction times log(d²/25+1), clamped to 0..5: at distance 5
			// the step is ln 2 ≈ 0.69, and at distance 10 it is ln 5 ≈ 1.61.
			prisonners[i].transform.position += pos.normalized*Mathf.Clamp(Mathf.Log(pos.sqrMagnitude/25+1),0,5);
		}
	}
	
	void OnTriggerEnter( Collider c ){
		WelreNo.Unit m = c.gameObject.GetComponent<WelreNo.Unit>();
		if( m == null || ((model.blockedByAnyTags & m.defendHandler.tags) != 0) )
			return;
		if (model.hitAlly || ( !team.IsAllied (m.team)  )) {
			if (!prisonners.Contains (m))
				prisonners.Add (m);
		}
	}

	void OnTriggerExit( Collider c ){
		WelreNo.Unit m = c.gameObject.GetComponent<WelreNo.Unit> ();
		if (m == null || ((model.blockedByAnyTags & m.defendHandler.tags) != 0))
			return;
		if (model.hitAlly || (!team.IsAllied (m.team))) {
			if (prisonners.Contains (m))
				prisonners.Remove (m);
		}
	}
}
