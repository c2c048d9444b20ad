/*
 * Recentres the main camera on the first unit of selection group 0 without changing its angle or
 * height.
 */
using UnityEngine;
using WelreNo;

public class CameraFocusFirstOfSelectionCommand : ShortcutCommand
{
	public CameraFocusFirstOfSelectionCommand() : base()
	{
	}

	public override void OnCommand()
	{
		GameManager gm = Singleton<GameManager>.Instance;

		if (gm.selectionsUnits[0].Count > 0)
		{

			// For example, with camera y 20, unit y 0 and forward.y -0.5, the distance is 40, and
			// moving 40 back along -forward lands at y 20 again.
			Camera.main.transform.position = gm.selectionsUnits[0][0].transform.position + -Camera.main.transform.forward * Mathf.Abs((Camera.main.transform.position.y - gm.selectionsUnits[0][0].transform.position.y) / Camera.main.transform.forward.y);
		}
	}

}
