/*
 * Gives clones of each listed status to units whose team bitmask overlaps requireAnyTeam and whose
 * tags include every bit of requireAnyTags. Captured applies this to units already present, then
 * to each unit that starts later.
 */
using UnityEngine;
using WelreNo;

public class OverallStatusBonus : MonoBehaviour 
{
	[CustomSettingFlags(CustomSetting.Team)]
	public int requireAnyTeam;
	[CustomSettingFlags(CustomSetting.Tag)]
	public int requireAnyTags;

	public Status[] status;

	private void Captured () 
	{
		foreach (Unit u in GameManager.Instance.units)
			OnUnitStart(u);
		GlobalHooks.onUnitStartDelegate += OnUnitStart;
	}

	private void OnDestroy () 
	{
		GlobalHooks.onUnitStartDelegate -= OnUnitStart;
	}

	private void OnUnitStart (Unit u) 
	{
		if(((u.team & requireAnyTeam) != 0) && (u.defendHandler.tags & this.requireAnyTags) == requireAnyTags)
		{
			foreach(Status s in status)
				s.CloneTo(u);
		}
	}
}
