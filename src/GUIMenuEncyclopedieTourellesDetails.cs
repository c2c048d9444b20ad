/*
 * Draws the detail page of the turret in GUIMenuEncyclopedieTourelles.selectedTurret: a back
 * button, its name, 128-pixel artwork, a row of damage, range and attack-speed figures from its
 * AttackHandler, and its description below.
 */
using UnityEngine;

public class GUIMenuEncyclopedieTourellesDetails : WelreNo.GUIComponent {
	public WelreNo.GUIPlacer position;
	public WelreNo.GUIPlacer positionReturn;
	public WelreNo.GUIPlacer nameHero;
	public WelreNo.GUIComponent parent;

	WelreNo.GameManager gm;

	private Rect rect;
	
	void Reset () {
		position = new WelreNo.GUIPlacer ("Tourelles Détails");
		positionReturn = new WelreNo.GUIPlacer ("Retour");
		nameHero = new WelreNo.GUIPlacer ("Name Hero");
	}

	void Awake () {
		gm = Singleton<WelreNo.GameManager>.Instance;
	}

	public override void OnNGNGUI () {
		
		positionReturn.ProcessLoopData (1, ref rect);
		if (GUI.Button (rect, "Retour")) {
			GUIMainMenu.ChangeMenu (parent);
		}
		
		nameHero.ProcessLoopData (1, ref rect);
		
		GUIMenuEncyclopedieTourelles.Turret turret = GUIMenuEncyclopedieTourelles.selectedTurret;
		// Read each frame from the stored turret object, which must carry an AttackHandler.
		WelreNo.AttackHandler attackHandler = turret.gameObject.GetComponent<WelreNo.AttackHandler>();
		
		GUI.Label (rect , turret.name , GUI.skin.FindStyle ("TitleEncyclopedia"));
		
		position.ProcessLoopData (1, ref rect);
		
		Rect tempRect = rect;
		
		// Same layout as the hero page: artwork pinned at 5% of screen width, stats one artwork
		// width right of the placer's x.
		rect.x = 0.05f * Screen.width;
		rect.height = 128;
		rect.width = 128;
		GUI.DrawTexture (rect , turret.artwork);
		
		rect.x = tempRect.x;
		rect.x += rect.width;
		
		rect.width = tempRect.width - 128;
		
		rect.height = 150;
		
		Rect statRect = new Rect (rect);
		statRect.height = 50;
		// Each cell takes a quarter of the row; three stats are drawn.
		statRect.width = rect.width / 4;
		
		GUI.Label (statRect , new GUIContent (((float)attackHandler.damage).ToString ("0.#") , gm.graphics.attackDamageIcon));
		statRect.x += statRect.width;
		
		GUI.Label (statRect , new GUIContent (((float)attackHandler.range).ToString ("0.#"), gm.graphics.attackRangeIcon));
		statRect.x += statRect.width;
		
		// Shown as attacks per second, 1 / cooldown. A cooldown of 0.75 gives 1.333, which "0.#"
		// shows as "1.3".
		GUI.Label (statRect , new GUIContent ((1 / (float)attackHandler.cooldown).ToString ("0.#"), gm.graphics.attackSpeedIcon));
		
		rect.y += 100;
		// The description gets the placer height minus the 150 used above and is skipped when that
		// is not positive.
		rect.height = tempRect.height - rect.height;
		
		if (rect.height > 0) {
			GUI.Label (rect , turret.description.text , GUI.skin.FindStyle ("TextEncyclopedia"));
		}
	}
}
