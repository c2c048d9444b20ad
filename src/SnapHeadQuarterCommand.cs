/*
 * Moves the main camera along its view axis until the headquarters lies on its line of sight,
 * keeping the camera's height and angle.
 */
using WelreNo;
using UnityEngine;

public class SnapHeadQuarterCommand : ShortcutCommand
{
	public Transform headQuarter;
	
	public override void OnCommand()
	{
		Camera.main.transform.position = this.headQuarter.position + -Camera.main.transform.forward *
			Mathf.Abs((Camera.main.transform.position.y - this.headQuarter.position.y) / Camera.main.transform.forward.y);
	}
}
