/*
 * Fires a volley at a given unit. _Attack spawns one bullet per start point and tweens each to the
 * unit over 0.05 seconds. BulletHit destroys each bullet on arrival, and only the last bullet,
 * which carries the unit, deals filtered damage and resets the cooldown. EnemyEnter and EnemyExit
 * keep a list of attackable units in range without duplicates.
 */
using UnityEngine;
using System.Collections.Generic;
using WelreNo;


[System.Serializable]
public class TuretNormalAttackHandler : AttackHandler {

	public GameObject bullet;
	public Transform[] bulletPositionStart;
	public List<GameObject> enemysInField;
	public GameObject body;

	protected override void Start()
	{
		base.Start();

		this.enemysInField = new List<GameObject>();
		// Matches the child collider's radius to the attack range.
		this.gameObject.GetComponentInChildren<TuretCollider>().SetRadius(this.range);
		this.cooldownRemaining=0.0f;
	}

	protected override void _Attack(Unit u)
	{
		// Bullets from every start point but the last pass null and are only visual. The real
		// bullet uses the last entry below, so bulletPositionStart needs at least one entry.
		for (int i = 0; i < bulletPositionStart.Length -1; i++) {
			
			GameObject projectile = (GameObject)Object.Instantiate(this.bullet);
			projectile.transform.position = this.bulletPositionStart[i].transform.position;
			
			List<GameObject> list = new List<GameObject>();
			list.Add(projectile);
			list.Add(null);

			iTween.MoveTo(projectile, iTween.Hash("position", u.gameObject.transform.position, "time", 0.05f,
				"oncomplete", "BulletHit", "onCompleteTarget", gameObject, "oncompleteparams", list,
				"easetype", "linear"));
		}

		GameObject p = (GameObject)Object.Instantiate(this.bullet);
		p.transform.position = this.bulletPositionStart[bulletPositionStart.Length -1].transform.position;
		List<GameObject> l = new List<GameObject>();
		l.Add(p);
		l.Add(u.gameObject);

		iTween.MoveTo(p, iTween.Hash("position", u.gameObject.transform.position, "time", 0.05f,
			"oncomplete", "BulletHit", "onCompleteTarget", gameObject, "oncompleteparams", l,
			"easetype", "linear"));


	}

	void BulletHit(List<GameObject> param)
	{
		Destroy(param[0]);
		if (param[1] != null)
		{
			Unit u = param[1].GetComponent<Unit>();
			u.defendHandler.DefendFrom(this.unit, this.unit.filters.OnAttackDamage(this.damage));
			// Once the hit lands, the cooldown is overwritten with the filter's result.
			this.cooldownRemaining=this.unit.filters.OnAttackCooldown(this.cooldown);

		}
	}
	
	void EnemyEnter(GameObject enemy)
	{
		if(!this.enemysInField.Contains(enemy))
		{
			Unit u = enemy.GetComponent<Unit>();
			if(u!=null && u != unit && CanVirtualAttack(u))
			{
				this.enemysInField.Add(enemy);
			}
		}
	}
	
	void EnemyExit(GameObject enemy)
	{

		if(this.enemysInField.Contains(enemy))
		{
			this.enemysInField.Remove(enemy);
		}
	}
	
}
