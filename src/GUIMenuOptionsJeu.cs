/*
 * Game options page that draws only a back button to the parent menu. The second placer is laid
 * out with nothing drawn in it.
 */
using UnityEngine;

public class GUIMenuOptionsJeu : WelreNo.GUIComponent {
	public WelreNo.GUIPlacer position;
	public WelreNo.GUIPlacer positionReturn;

	public WelreNo.GUIComponent parent;

	private Rect rect;
	
	void Reset () {
		position = new WelreNo.GUIPlacer ("Options Video");
		positionReturn = new WelreNo.GUIPlacer ("Retour");
	}
	
	public override void OnNGNGUI () {
		positionReturn.ProcessLoopData (1, ref rect);
		if (GUI.Button (rect, "Retour")) {
			GUIMainMenu.ChangeMenu (parent , true);
		}
		
		position.ProcessLoopData (1, ref rect);
		
		
	}
}
