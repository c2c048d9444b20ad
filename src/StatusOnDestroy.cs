/*
 * When the object is destroyed, clones every status onto the tracked target, unless the target is
 * gone or carries any of the blocking states.
 */
using WelreNo;
using UnityEngine;

[RequireComponent(typeof(AttackTracker))]
public class StatusOnDestroy : MonoBehaviour
{
	public Status[] status;

	[CustomSettingFlags(CustomSetting.State)]
	public int blockedByAnyStates;

	private void OnDestroy()
	{
		AttackTracker tracker = base.GetComponent<AttackTracker>();
		if (tracker.target == null || (tracker.target.states & this.blockedByAnyStates) != 0)
		{
			return;
		}
		for (int i = 0; i < this.status.Length; i++)
		{
			Status status = this.status[i];
			status.CloneTo(tracker.target);
		}
	}
}
