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
		Collider[] array = Physics.OverlapSphere(base.transform.position, this.radius * 0.5f, Singleton<GameManager>.Instance.unitLayer | Singleton<GameManager>.Instance.heroLayer);
		Collider[] array2 = array;
		for (int i = 0; i < array2.Length; i++)
		{
			Collider collider = array2[i];
			Unit component = collider.GetComponent<Unit>();
			// Every collider found must carry a Unit, and states are added with no team check.
			component.AddStates(this.states);
			this.units.Add(component);
		}
		base.transform.localScale *= this.radius;
	}

	private void OnDestroy()
	{
		foreach (Unit current in this.units)
		{
			if (current != null)
			{
				// Units that have been destroyed are skipped; the rest lose these states.
				current.DelStates(this.states);
			}
		}
	}

	private void OnTriggerEnter(Collider c)
	{
		Unit component = c.GetComponent<Unit>();
		// The list keeps a unit from getting these states twice from the same zone.
		if (component != null && !this.units.Contains(component))
		{
			component.AddStates(this.states);
			this.units.Add(component);
		}
	}

	private void OnTriggerExit(Collider c)
	{
		Unit component = c.GetComponent<Unit>();
		if (component != null && this.units.Contains(component))
		{
			component.DelStates(this.states);
			this.units.Remove(component);
		}
	}
}
