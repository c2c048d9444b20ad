/*
 * Changes the movement speed of units inside a sphere for as long as the object lives. Start
 * catches units already in range, the trigger callbacks add and remove units that cross the
 * collider, and OnDestroy undoes the change for each tracked unit that still exists. The units
 * list holds what this instance changed, so only those units are undone. With interconnection set,
 * a static list shared by every instance counts the zones holding each unit, so overlapping zones
 * apply the change once and remove it when the last one lets go.
 */
using WelreNo;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AOEChangeMoveSpeed : MonoBehaviour
{
	public bool hitAlly;
	public float speed;
	public float radius;
	public bool interconnection;
	private List<Unit> units;

	private static List<RefCounter> shareUnits = new List<RefCounter>();

	private void Start()
	{
		this.units = new List<Unit>();
		Vector3 position = base.transform.position;
		Vector3 localScale = base.transform.localScale;
		// The query radius is localScale.x times radius times 0.5, read before the rescale at the
		// end of Start; a scale of 2 and a radius of 6 give a query radius of 6.
		Collider[] colliders = Physics.OverlapSphere(position, localScale.x * this.radius * 0.5f, Singleton<GameManager>.Instance.unitLayer | Singleton<GameManager>.Instance.heroLayer);
		// Allegiance is judged against the player's team, not the owner of the effect, so with
		// hitAlly false only units not allied to the player are changed.
		Team team = Singleton<GameManager>.Instance.GetTeam(Singleton<GameManager>.Instance.playerTeam);
		for (int i = 0; i < colliders.Length; i++)
		{
			Collider collider = colliders[i];
			Unit unit = collider.GetComponent<Unit>();
			if (this.hitAlly || !team.IsAllied(unit.team))
			{
				if (this.interconnection)
				{
					// A unit already held by another zone only gets its count raised; the first
					// zone stores its own speed so that the same amount is taken off later.
					RefCounter refCounter = shareUnits.Find((RefCounter a) => a.unit == unit);
					if (refCounter == null)
					{
						unit.moveHandler.speed.AddRelative(this.speed);
						unit.moveHandler.UpdateAgent();
						shareUnits.Add(new RefCounter
						{
							unit = unit,
							counter = 1,
							speed = this.speed
						});
					}
					else
					{
						refCounter.counter++;
					}
				}
				else
				{
					unit.moveHandler.speed.AddRelative(this.speed);
					unit.moveHandler.UpdateAgent();
				}
				this.units.Add(unit);
			}
		}
		base.transform.localScale *= this.radius;
	}

	private void OnDestroy()
	{
		foreach (Unit u in this.units)
		{
			if (u != null)
			{
				if (this.interconnection)
				{
					RefCounter refCounter = shareUnits.Find((RefCounter t) => t.unit == u);
					if (refCounter != null)
					{
						refCounter.counter--;
						// Only the zone that brings the count to zero restores the speed, using
						// the amount stored by the first zone.
						if (refCounter.counter == 0)
						{
							u.moveHandler.speed.AddRelative(-refCounter.speed);
							u.moveHandler.UpdateAgent();
							shareUnits.Remove(refCounter);
						}
					}
				}
				else
				{
					u.moveHandler.speed.AddRelative(-this.speed);
					u.moveHandler.UpdateAgent();
				}
			}
		}
	}

	private void OnTriggerEnter(Collider c)
	{
		Unit unit = c.GetComponent<Unit>();
		if (unit == null || this.units.Contains(unit))
		{
			return;
		}
		Team team = Singleton<GameManager>.Instance.GetTeam(Singleton<GameManager>.Instance.playerTeam);
		if (!this.hitAlly && team.IsAllied(unit.team))
		{
			return;
		}
		if (this.interconnection)
		{
			RefCounter refCounter = shareUnits.Find((RefCounter t) => t.unit == unit);
			if (refCounter == null)
			{
				unit.moveHandler.speed.AddRelative(this.speed);
				unit.moveHandler.UpdateAgent();
				shareUnits.Add(new RefCounter
				{
					unit = unit,
					counter = 1,
					speed = this.speed
				});
			}
			else
			{
				refCounter.counter++;
			}
		}
		else
		{
			unit.moveHandler.speed.AddRelative(this.speed);
			unit.moveHandler.UpdateAgent();
		}
		this.units.Add(unit);
	}

	private void OnTriggerExit(Collider c)
	{
		Unit unit = c.GetComponent<Unit>();
		if (unit == null || !this.units.Contains(unit))
		{
			return;
		}
		if (this.interconnection)
		{
			RefCounter refCounter = shareUnits.Find((RefCounter t) => t.unit == unit);
			if (refCounter != null)
			{
				refCounter.counter--;
				if (refCounter.counter == 0)
				{
					unit.moveHandler.speed.AddRelative(-refCounter.speed);
					unit.moveHandler.UpdateAgent();
					shareUnits.Remove(refCounter);
				}
			}
		}
		else
		{
			unit.moveHandler.speed.AddRelative(-this.speed);
			unit.moveHandler.UpdateAgent();
		}
		this.units.Remove(unit);
	}

	private class RefCounter
	{
		public int counter;
		public Unit unit;
		public float speed;
	}
}
