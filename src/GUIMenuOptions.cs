/*
 * Options menu with buttons leading to the video and audio pages, preceded by a back button only
 * when a parent is set.
 */
using UnityEngine;

public class GUIMenuOptions : WelreNo.GUIComponent {
	
	public WelreNo.GUIComponent parent;
	
	public WelreNo.GUIPlacer position;

	public WelreNo.GUIComponent videoComponent;
	public WelreNo.GUIComponent audioComponent;
	
	private Rect rect;

	void Reset () {
		position = new WelreNo.GUIPlacer ("Menu Options");
	}
	
	public override void OnNGNGUI () {
		
		if (parent != null) {
			// The count given to the placer matches the buttons drawn: three with a back button,
			// two without.
			position.ProcessLoopData (3, ref rect);
			
			if (GUI.Button (rect, "Retour")) {
				GUIMainMenu.ChangeMenu (parent);
			}
			rect.x += position.xLoop;
			rect.y += position.yLoop;	
		} else {
			position.ProcessLoopData (2, ref rect);;
		}
		
		if (GUI.Button (rect, "Vidéo")) {
			GUIMainMenu.ChangeMenu (videoComponent);
		}
		rect.x += position.xLoop;
		rect.y += position.yLoop;
		if (GUI.Button (rect, "Audio")) {
			GUIMainMenu.ChangeMenu (audioComponent);
		}
	}
}
