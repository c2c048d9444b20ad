/*
 * Shows the turret encyclopedia as a grid of clickable tiles, pitch per row, each with the
 * turret's name above its artwork. Clicking a tile stores it in the static selectedTurret, which
 * the details page reads, and switches to turretDetails.
 */
using UnityEngine;

public class GUIMenuEncyclopedieTourelles : WelreNo.GUIComponent {
	public WelreNo.GUIPlacer position;
	public WelreNo.GUIPlacer positionReturn;
	public WelreNo.GUIComponent parent;
	
	public WelreNo.GUIComponent turretDetails;
	
	[System.Serializable]
	public class Turret {
		public string name;
		public Texture2D artwork;
		public TextAsset description;
		
		public GameObject gameObject;
	}
	
	public Turret[] turrets;
	public int pitch;
	
	public static Turret selectedTurret;
	
	private Rect rect;
	
	void Reset () {
		position = new WelreNo.GUIPlacer ("Encyclopedie Tourelles");
		positionReturn = new WelreNo.GUIPlacer ("Retour");
	}
	
	public override void OnNGNGUI () {
		
		positionReturn.ProcessLoopData (1, ref rect);
		if (GUI.Button (rect, "Retour")) {
			GUIMainMenu.ChangeMenu (parent , true);
		}
		
		position.ProcessLoopData (pitch , ref rect);
		
		float height = rect.height;
		float x = rect.x;
		int i = 0;
		
		rect.height = rect.width;
		
		foreach (Turret t in turrets) {
			// The blank button covers a square of the placer's width from the tile's top, so the
			// whole tile is clickable.
			if (GUI.Button (rect, string.Empty) ) {
				GUIMainMenu.ChangeMenu (turretDetails);
				selectedTurret = t;
			}
			
			// The alignment is changed on the shared skin, so it is put back straight after the
			// name.
			TextAnchor tempAnchor = GUI.skin.label.alignment;
			GUI.skin.label.alignment = TextAnchor.MiddleCenter;
			rect.height = 25;
			GUI.Label (rect , t.name);
			GUI.skin.label.alignment = tempAnchor;
			
			rect.y += rect.height;
			rect.height = rect.width;
			
			GUI.DrawTexture (rect , t.artwork);
			// Moves back up over the 25-pixel name strip, so the next tile of the row starts on
			// this one's top line.
			rect.y -= 25;
			
			// Each tile steps one xLoop across. After pitch tiles x returns to the row start and y
			// drops by the placer height, so with pitch 3 tile 3 starts row two.
			rect.x += position.xLoop;
			i++;
			if (i == pitch) {
				rect.x = x;
				rect.y += height;
				
				i = 0;
			}
		}
	}
}
