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
		AttackTracker component = base.GetComponent<AttackTracker>();
		// Nothing is applied when the target is gone or already has any of the blocking states.
		if (component.target == null || (component.target.states & this.blockedByAnyStates) != 0)
		{
			return;
		}
		Status[] array = this.status;
		for (int i = 0; i < array.Length; i++)
		{
			Status status = array[i];
			status.CloneTo(component.target);
		}
	}
}
