/*
 * Offers one button per save slot, slotsSave in all. A slot whose PlayerPrefs "save"+i has at
 * least two '&'-separated fields offers to load the level whose build scene index is the first
 * field; any other slot offers a new game at level 0. Either choice stores the slot in
 * "usingSlot", starts loading and leaves only the loading component enabled.
 */
using UnityEngine;
using System.Linq;

public class GUIMenuJouer : WelreNo.GUIComponent {
	public WelreNo.GUIPlacer position;
	public GUILoadLevel loadLevelComponent;
	public int slotsSave;
	
	private Rect rect;

	void Reset () {
		position = new WelreNo.GUIPlacer ("Menu Jouer");
	}

	public override void OnNGNGUI () {
		position.ProcessLoopData (slotsSave, ref rect);
		for (int i = 0; i < slotsSave; i++) {
			if (PlayerPrefs.HasKey ("save" + i) == true) {
				string save = PlayerPrefs.GetString ("save" + i);
				string[] param = save.Split ('&');
				if (param.Length >= 2) {
					int level = int.Parse (param [0]);
					// int.Parse throws if the first field is not a number, and Single throws
					// unless exactly one level has that scene index.
					if (GUI.Button (rect, "Charger\n" + loadLevelComponent.levels.Where (t => t.buildSceneIndex == level).Single ().nameLevel)) {
						PlayerPrefs.SetInt ("usingSlot", i);
						PlayerPrefs.Save ();
						StartCoroutine (loadLevelComponent.LoadLevel (loadLevelComponent.levels.Where (t => t.buildSceneIndex == level).Single ().level));
						
						WelreNo.GUIManager.Instance.DisableComponentsExcept (loadLevelComponent);
					}
					rect.x += position.xLoop;
					rect.y += position.yLoop;
					// Skips the new-game button, so a saved slot shows only its load button.
					continue;
				}
			}
			
			if (GUI.Button (rect, "Nouvelle partie")) {
				PlayerPrefs.SetInt ("usingSlot", i);
				PlayerPrefs.Save ();
				StartCoroutine (loadLevelComponent.LoadLevel (0));
				
				WelreNo.GUIManager.Instance.DisableComponentsExcept (loadLevelComponent);
			}
			rect.x += position.xLoop;
			rect.y += position.yLoop;
		}
	}
}
