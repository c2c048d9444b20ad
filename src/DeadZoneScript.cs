/*
 * When an enabled, non-allied unit enters this trigger, the guarded headquarters takes the damage
 * of each of that unit's attack handlers. The intruder then loses its income and death-animation
 * components and has its critical point quantifiers set to zero.
 */
using UnityEngine;
using WelreNo;

public class DeadZoneScript : MonoBehaviour {
	public GameObject buildingHQ;
	
	private GameManager gm;
	private Unit Bu;
	private Team t;

	// Use this for initialization
	void Start () {
		gm = GameManager.Instance;
		Bu = buildingHQ.GetComponent<Unit> ();
		t = gm.GetTeam (Bu.team);
	}
	
	void OnTriggerEnter (Collider collision)
	{
		GameObject other = collision.gameObject;
		Unit unit = other.GetComponent<Unit> ();
		// Allies, objects without a Unit and disabled units pass through untouched.
		if (unit == null || !unit.enabled || t.IsAllied (unit.team))
		{
			return;
		}
		
		foreach (AttackHandler attackHandler in unit.attackHandlers)
		{
			Bu.defendHandler.DefendFrom (unit, attackHandler.GetDamage (Bu.defendHandler), true);
		}

		Destroy (other.GetComponent<IncomesOnDeath>());
		Destroy (other.GetComponent<AnimationOnDeath>());
		foreach (PointsQuantifier q in unit.defendHandler.pointsQuantifiers)
		{
			if (q.critical)
			{
				q.value = 0;
			}
		}
	}

}
