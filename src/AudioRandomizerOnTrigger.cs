/*
 * Plays its clips when a collider carrying a Unit enters and that unit's defend tags share a bit
 * with anyTags, unless a clip is already playing.
 */
using UnityEngine;
using WelreNo;

public class AudioRandomizerOnTrigger : MonoBehaviour
{
	public AudioRandomizer clips;
	
	[CustomSettingFlags(CustomSetting.Tag)]
	public int anyTags;
	
	void OnTriggerEnter(Collider c)
	{
		Unit u = c.gameObject.GetComponent<Unit>();
		
		if((u != null) && ((u.defendHandler.tags & anyTags) != 0))
		{
			clips.TryPlay();
		}
	}
}
