/*
 * Three DefendHandler variants: two return incoming damage unchanged, while the normal one applies
 * it to point quantifiers that attacks affect.
 */
using UnityEngine;
using System;
using WelreNo;
 
[System.Serializable]
public class NoDefendHandler : DefendHandler  {
	public override void DefendFrom(Unit u){
	}
	public override float DefendFrom(Unit u, float damage){
		return damage;
	}
	public override float DefendFrom(Unit u, float damage, bool pur){
		return damage;
	}
}
[System.Serializable]
public class NoDefendSkillAbleDefendHandler : DefendHandler  {
	public override void DefendFrom(Unit u){
	}
	public override float DefendFrom(Unit u, float damage){
		return damage;
	}
	public override float DefendFrom(Unit u, float damage, bool pur){
		return damage;
	}
}
[System.Serializable]
public class NormalDefendHandler : DefendHandler  {
	public override void DefendFrom(Unit u){
		unit.hooks.OnDefend(unit);
	}
	public override float DefendFrom(Unit u, float damage){
		unit.hooks.OnDefend(unit);
		// Damage passes through the quantifiers in list order, each receiving what the previous
		// pq.Add returned; a zero return stops the chain and returns 0.
		foreach(PointsQuantifier pq in this.pointsQuantifiers){
			if(pq.affectedByAttack){
				// The logged interaction records the negated incoming damage, and after Add its
				// result is set to the quantifier's new value.
				var pi = new UnitInteraction(GameManager.time,
					-damage,
					0,
					UnitInteraction.Type.Attack,
					u,
					this.unit,
					pq
					);
				damage = pq.Add(-damage);
				pi.result = pq.value;
				this.gameManager.unitInteractions.Add(pi);
				if(damage == 0){
					return 0;
				}
			}
		}
		return damage;
	}
	public override float DefendFrom(Unit u, float damage, bool pur){
		return this.DefendFrom(u, damage);
	}
}
