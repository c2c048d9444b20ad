/*
 * Slows enemies in range: each frame Update aims at the first listed enemy not yet frozen, ticks
 * the cooldown and fires. A shot sends one bullet per start point to the target. In BulletHit,
 * only the bullet that carries the target deals filtered damage, resets the cooldown and applies
 * the freeze.
 */
using UnityEngine;
using System.Collections.Generic;
using WelreNo;


[System.Serializable]
public class TuretFreezeAttackHandler : AttackHandler {

	public GameObject bullet;
	public Transform[] bulletPositionStart;
	public List<GameObject> enemysInField;
	public GameObject body;
	public float TimeFreeze;
	public int powerFreeze;

	protected override void Start()
	{
		base.Start();

		this.enemysInField = new List<GameObject>();
		this.gameObject.GetComponentInChildren<TuretCollider>().SetRadius(this.range);
		this.cooldownRemaining=0.0f;

	}

	void Update()
	{
		shoot(0);
	}

	/// <summary>
	/// Recurses past frozen enemies, so a list of [frozen, frozen, free] aims at index 2. The
	/// cooldown only ticks while some target is being aimed at.
	/// </summary>
	public void shoot(int index)
	{
		if (index < this.enemysInField.Count) {

			if(this.enemysInField[index]!=null)
			{
				if(!this.enemysInField[index].GetComponent<statutTmp>().isFreeze())
				{
					body.SendMessage("lookAt" , this.enemysInField[index].transform , SendMessageOptions.DontRequireReceiver);

					this.cooldownRemaining-=Time.deltaTime;
					if(this.cooldownRemaining<=0.0f)
					{
						this.cooldownRemaining=this.cooldown;
						Fire (this.enemysInField [index]);
					}
				}
				else
				{
					shoot (index +1);
				}
			}
			else
			{
				// A destroyed enemy is removed and the scan stops until the next frame, when it
				// restarts at index 0.
				this.enemysInField.RemoveAt(index);
			}

		}
	}

	/// <summary>
	/// All but the last start point fire cosmetic bullets with a null target, so at least one start
	/// point is needed.
	/// </summary>
	void Fire(GameObject target)
	{
		for (int i = 0; i < bulletPositionStart.Length -1; i++) {

			GameObject projectile = (GameObject)Object.Instantiate(this.bullet);
			projectile.transform.position = this.bulletPositionStart[i].transform.position;

			List<GameObject> list = new List<GameObject>();
			list.Add(projectile);
			list.Add(null);

			iTween.MoveTo(projectile, iTween.Hash("position", target.transform.position, "time", 0.05f,
				"oncomplete", "BulletHit", "onCompleteTarget", gameObject, "oncompleteparams", list,
				"easetype", "linear"));
		}

		GameObject p = (GameObject)Object.Instantiate(this.bullet);
		p.transform.position = this.bulletPositionStart[bulletPositionStart.Length -1].transform.position;
		List<GameObject> l = new List<GameObject>();
		l.Add(p);
		l.Add(target);

		iTween.MoveTo(p, iTween.Hash("position", target.transform.position, "time", 0.05f,
			"oncomplete", "BulletHit", "onCompleteTarget", gameObject, "oncompleteparams", l,
			"easetype", "linear"));
	}

	/// <summary>
	/// param holds the bullet and then its target or null. The target needs a statutTmp component
	/// for the freeze.
	/// </summary>
	void BulletHit(List<GameObject> param)
	{
		Destroy(param[0]);
		if (param[1] != null)
		{
			Unit u = param[1].GetComponent<Unit>();
			u.defendHandler.DefendFrom(this.unit, this.unit.filters.OnAttackDamage(this.damage));
			this.cooldownRemaining=this.unit.filters.OnAttackCooldown(this.cooldown);

			param[1].GetComponent<statutTmp>().freezed(TimeFreeze ,powerFreeze);

		}
	}

	void EnemyEnter(GameObject enemy)
	{
		// Ignores duplicates and this turret's own unit.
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
