/*
 * Level select menu with one button per visible level, greyed out when the level is not enabled. A
 * click sets PlayerPrefs "nextLevel" to 0, starts loading the level and leaves only the loading
 * component enabled.
 */
using UnityEngine;

public class GUIMenuSelectionNiveau : WelreNo.GUIComponent {
	public WelreNo.GUIPlacer position;
	
	public GUILoadLevel loadLevelComponent;
	
	private Rect rect;

	void Reset () {
		position = new WelreNo.GUIPlacer ("Selection Niveau");
	}

	public override void OnNGNGUI () {
		// Sized for every level, hidden ones included, though hidden levels do not advance rect.
		position.ProcessLoopData (loadLevelComponent.levels.Length, ref rect);
		
		foreach (GUILoadLevel.Level l in loadLevelComponent.levels) {
			
			if (!l.visible) {
				continue;
			}


			GUI.enabled = l.enable;
			if (GUI.Button (rect, l.nameLevel)) {
				
				PlayerPrefs.SetInt ("nextLevel", 0);
				PlayerPrefs.Save ();
				StartCoroutine (loadLevelComponent.LoadLevel (l.level));
				
				WelreNo.GUIManager.Instance.DisableComponentsExcept (loadLevelComponent);
			}
			rect.x += position.xLoop;
			rect.y += position.yLoop;
		}
		// Restores GUI.enabled so the greying does not spill into later GUI code.
		GUI.enabled = true;
	}
}
