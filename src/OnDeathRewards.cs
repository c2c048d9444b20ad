/*
 * Levels up the unit once per late update while its experience exceeds its level times 1000,
 * adding one skill point each time. level, experience and skillPoints are indices into the
 * characteristics array.
 */
using WelreNo;
using UnityEngine;

[RequireComponent(typeof(Unit), typeof(MetaData))]
public class OnDeathRewards : MonoBehaviour 
{
	[CustomSetting(CustomSetting.Characteristic)]
	public int level;
	[CustomSetting(CustomSetting.Characteristic)]
	public int experience;
	[CustomSetting(CustomSetting.Characteristic)]
	public int skillPoints;
	
	private MetaData metaData;
	
	private void Start()
	{
		Unit unit = GetComponent<Unit>();
		this.metaData = unit.metaData;
		Debug.Log(unit.hooks.onLateUpdateDelegate);
		// The hook stays attached until this component goes.
		unit.hooks.onLateUpdateDelegate += HookUnitLateUpdate;
		Debug.Log(unit.hooks.onLateUpdateDelegate);
	}
	private void OnDestroy()
	{
		Unit unit = GetComponent<Unit>();
		unit.hooks.onLateUpdateDelegate -= HookUnitLateUpdate;
		Debug.Log(unit.hooks.onLateUpdateDelegate);
	}
	private void HookUnitLateUpdate(Unit u)
	{
		// Example: level 2 with experience 2500 gives level 3 and one point, then stops because
		// 2500 is not over 3000.
		if (metaData.characteristics[this.experience] > metaData.characteristics[this.level] * 1000f)
		{
			metaData.characteristics[this.skillPoints]++;
			metaData.characteristics[this.level]++;
		}
	}
}
