/*
 * Draws the detail page of the hero in the static GUIMenuEncyclopediePersonnages.selectedHero: a
 * back button, its name, 128-pixel artwork, a grid of skill icons and its description. Icons form
 * one column per skill slot and one 50-pixel row per root skill in that slot. An icon under the
 * mouse is detected through a one-space tooltip. After everything else, its name, description and
 * nonzero stats are drawn in a popup below it.
 */
using UnityEngine;

public class GUIMenuEncyclopediePersonnagesDetails : WelreNo.GUIComponent {
	public WelreNo.GUIPlacer position;
	public WelreNo.GUIPlacer positionReturn;
	public WelreNo.GUIPlacer nameHero;
	public WelreNo.GUIComponent parent;

	WelreNo.GameManager gm;

	private Rect rect;
	private GUIContent content;

	void Reset () {
		position = new WelreNo.GUIPlacer ("Personnages Détails");
		positionReturn = new WelreNo.GUIPlacer ("Retour");
		nameHero = new WelreNo.GUIPlacer ("Name Hero");
	}

	void Awake () {
		gm = Singleton<WelreNo.GameManager>.Instance;
		content = new GUIContent ();
	}

	public override void OnNGNGUI () {
		
		// Each placer writes its area into rect, which is then reshaped for the elements drawn
		// inside it.
		positionReturn.ProcessLoopData (1, ref rect);
		if (GUI.Button (rect, "Retour")) {
			GUIMainMenu.ChangeMenu (parent);
		}
		
		nameHero.ProcessLoopData (1, ref rect);
		
		GUIMenuEncyclopediePersonnages.Hero hero = GUIMenuEncyclopediePersonnages.selectedHero;
		GUI.Label (rect , hero.name , GUI.skin.FindStyle ("TitleEncyclopedia"));
		
		position.ProcessLoopData (1, ref rect);
		
		// tempRect keeps the placer's area so the artwork and skill block can be laid out relative
		// to it.
		Rect tempRect = rect;
		
		// The artwork is pinned at 5% of screen width whatever the placer's x. The skill block
		// starts one artwork width (128) right of the placer's x and is 128 narrower.
		rect.x = 0.05f * Screen.width;
		rect.height = 128;
		rect.width = 128;
		GUI.DrawTexture (rect , hero.artwork);
		
		rect.x = tempRect.x;
		rect.x += rect.width;
		
		rect.width = tempRect.width - 128;
		
		rect.height = 150;
		
		Rect skillRect = new Rect (rect);
		skillRect.height = 50;
		// Columns share the block width evenly, so 3 slots on a 600-pixel block give 200-pixel
		// columns.
		skillRect.width = rect.width / hero.gameObject.GetComponent<WelreNo.Skills> ().slots.Count;
		
		WelreNo.ScriptEngine.SkillModel mostSkillModelMouseOver = null;
		Rect mostSkillModelMouseOverRect = new Rect ();
		foreach (WelreNo.SkillSlot slot in hero.gameObject.GetComponent<WelreNo.Skills>().slots) {
			foreach (WelreNo.SkillSuccessor succ in slot.rootSkills) {
				WelreNo.ScriptEngine.SkillModel sm = gm.GetSkillModelReferenceFromName (succ.skillTypeName);
				content.image = sm.icon;
				// A non-empty tooltip lets GUI.tooltip report hovering over this label. Clearing
				// it right after each hit keeps the next test independent, and the last hovered
				// icon wins.
				content.tooltip = " ";
				
				GUI.Label (skillRect , content);
				
				if (!GUI.tooltip.Equals (string.Empty)) {
					mostSkillModelMouseOver = sm;
					mostSkillModelMouseOverRect = skillRect;
					// The popup is anchored just under the hovered icon.
					mostSkillModelMouseOverRect.y += skillRect.height;
					GUI.tooltip = string.Empty;
				}
				
				skillRect.y += 50;
			}
			skillRect.y = rect.y;
			skillRect.x += skillRect.width;
		}
		
		
		// The description sits 100 pixels below the block's top and gets the placer height minus
		// the 150 used above; a placer 150 high or less leaves no room, so it is skipped.
		rect.y += 100;
		rect.height = tempRect.height - rect.height;
		
		if (rect.height > 0) {
			GUI.Label (rect , hero.description.text , GUI.skin.FindStyle ("TextEncyclopedia"));
		}
				
		// Drawn last so the popup lies over the description.
		if (mostSkillModelMouseOver != null) {
			string s = string.Empty;
			float height = 0;
			
			if (mostSkillModelMouseOver.range > 0) {
				s += "Range: <b>" + mostSkillModelMouseOver.range + "</b>\n";
				// Each stat line shifts the stats label up 10 pixels. With three stats it starts
				// 70 rather than 100 below the popup's top.
				height -= 10;
			}
			if (mostSkillModelMouseOver.AOE > 0) {
				s += "AoE: <b>" + mostSkillModelMouseOver.AOE + "</b>\n";
				height -= 10;
			}
			if (mostSkillModelMouseOver.cooldown > 0) {
				s += "Cooldown: <b>" + mostSkillModelMouseOver.cooldown + "</b>\n";
				height -= 10;
			}
			if (mostSkillModelMouseOver.castTime > 0) {
				s += "Cast Time: <b>" + mostSkillModelMouseOver.castTime + "</b>\n";
				height -= 10;
			}
			
			
			// The 200 by 150 background goes first, then the text at 180 by 100 inside it.
			mostSkillModelMouseOverRect.width = 200;
			mostSkillModelMouseOverRect.height = 150;
			
			
			
			GUI.DrawTexture (mostSkillModelMouseOverRect , gm.graphics.backgroundOpaquePopup);
			
			mostSkillModelMouseOverRect.width = 180;
			mostSkillModelMouseOverRect.height = 100;
			
			GUI.Label (mostSkillModelMouseOverRect ,
				"<b>" + mostSkillModelMouseOver.displayName + "</b>\n" +
				mostSkillModelMouseOver.description
				, GUI.skin.FindStyle ("PaddedText"));
			
			mostSkillModelMouseOverRect.y += mostSkillModelMouseOverRect.height + height;
			mostSkillModelMouseOverRect.height = 50;
			
			GUI.Label (mostSkillModelMouseOverRect ,
				s
				, GUI.skin.FindStyle ("PaddedText"));
			
			// Clears the tooltip so it does not carry into later GUI code.
			GUI.tooltip = string.Empty;
		}
	}
}
