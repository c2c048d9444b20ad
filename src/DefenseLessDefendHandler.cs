/*
 * Passes incoming damage through each points quantifier marked affectedByAttack in order, logging
 * a UnitInteraction with the quantifier's new value; what p.Add returns becomes the damage for the
 * next quantifier, and zero ends early.
 */
using UnityEngine;
using System;
using WelreNo;

[Serializable]
public class DefenseLessDefendHandler : DefendHandler
{
	public override void DefendFrom(Unit u)
	{}

	public override float DefendFrom(Unit u, float damage)
	{
		foreach (PointsQuantifier p in pointsQuantifiers)
		{
			if (p.affectedByAttack)
			{
				UnitInteraction interaction =  new UnitInteraction(GameManager.time, -damage, 0, UnitInteraction.Type.Attack, u, unit, p);
				damage = p.Add(-damage);
				interaction.result = p.value;
				gameManager.unitInteractions.Add(interaction);
				if (damage == 0)
					return 0;
			}


		}
		return damage;
	}

	public override float DefendFrom(Unit u, float damage, bool pur)
	{
		return DefendFrom(u, damage);
	}
}
