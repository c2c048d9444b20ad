/*
 * Adds a set of state flags to units inside a sphere and removes them when they leave or when this
 * object is destroyed. Start catches units already present, and the units list keeps any unit from
 * being flagged twice by this object.
 */
using WelreNo;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AOEChangeStates : MonoBehaviour
{
	[CustomSettingFlags(CustomSetting.State)]
	public int states;
	public float radius;
	private List<Unit> units;

	private void Start()
	{
		this.units = new List<Unit>();
		// The query uses half of radius with no scale factor and no team check, so allies are
		// flagged too.
		Collider[] colliders = Physics.OverlapSphere(base.transform.position, this.radius * 0.5f, Singleton<GameManager>.Instance.unitLayer | Singleton<GameManager>.Instance.heroLayer);
		for (int i = 0; i < colliders.Length; i++)
		{
			Collider collider = colliders[i];
			Unit unit = collider.GetComponent<Unit>();
			unit.AddStates(this.states);
			this.units.Add(unit);
		}
		base.transform.localScale *= this.radius;
	}

	private void OnDestroy()
	{
		foreach (Unit unit in this.units)
		{
			if (unit != null)
			{
				unit.DelStates(this.states);
			}
		}
	}

	private void OnTriggerEnter(Collider c)
	{
		Unit unit = c.GetComponent<Unit>();
		if (unit != null && !this.units.Contains(unit))
		{
			unit.AddStates(this.states);
			this.units.Add(unit);
		}
	}

	private void OnTriggerExit(Collider c)
	{
		Unit unit = c.GetComponent<Unit>();
		if (unit != null && this.units.Contains(unit))
		{
			unit.DelStates(this.states);
			this.units.Remove(unit);
		}
	}
}
