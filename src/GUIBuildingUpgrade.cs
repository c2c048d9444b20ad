/*
 * Draws a ring of buttons around the first unit of the first selection group: a Sell button, then
 * one icon button for each enabled BuildingUpgrade component on that unit. The ring is centred on
 * the unit's screen position with a 64-pixel radius. Its slots are spread evenly over the enabled
 * upgrades plus one. Selling adds a share of the matching turret's cost to the first resource and
 * frees the unit's BuildingPosition. An upgrade button calls OnUpgrade only when CanUpgrade
 * agrees, and a hovered upgrade shows a cost and description popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using WelreNo;

	public class GUIBuildingUpgrade : GUIComponent
	{
		public float XOffset;
		public float YOffset;
		public float sellAnglePosition;
		
		private GameManager gm;
		private GUIContent content;
		
		public GUIBuildingUpgrade()
		{
			
		}
		
		void Awake()
		{
			gm = Singleton<GameManager>.Instance;
			content = new GUIContent();
		}
		
		public override void OnNGNGUI ()
		{
			if(gm.selectionsUnits[0].Count > 0)
			{
				Unit u = gm.selectionsUnits[0][0];
				BuildingUpgrade[] bus = u.GetComponents<BuildingUpgrade>();
				
				int buCount = CountEnabledUpgrades(bus);
				
				if(buCount == 0)
				{
					return;
				}
				
				// With three enabled upgrades there are four buttons, so each step is 360 / 4 = 90
				// degrees, counted from sellAnglePosition where the Sell button sits.
				float angleIncrement = 360f / (buCount + 1);
				float angle = sellAnglePosition;
				Vector2 position = Camera.main.WorldToScreenPoint(u.gameObject.transform.position);
				// WorldToScreenPoint counts y from the bottom while GUI counts from the top, hence
				// Screen.height - y. Subtracting 32 centres the 64x64 rect on the circle point.
				Vector2 newPosition = Utility.GetPositionInCircle(position.x, Screen.height - position.y, 64, angle);				
				Rect rect = new Rect(newPosition.x - 32, newPosition.y - 32, 64, 64);
				
				if(GUI.Button(rect, "Sell"))
				{
					//vendre
					ResourceManagerConnector rmc = u.GetComponent<ResourceManagerConnector>();
					
					foreach(GameManager.Turret t in gm.turrets)
					{
						// Turrets are matched by name prefix, so a suffixed instance name still
						// matches. The first match wins, and break limits the sale to one refund.
						if(u.name.StartsWith(t.gameObject.name))
						{
							rmc.resourceManager.resources[0] += gm.sellSettings.sellRate * t.cost;
							u.transform.parent.GetComponent<BuildingPosition>().m_pTuret=false;
							u.transform.parent.GetComponent<BuildingPosition>().hide();
							u.OnDeath();							
							gm.selectionsUnits[0].Remove(u);
							gm.audioSources.sellTurret.Play();
							break;
						}
					}
				}
				
				// Disabled components are skipped without advancing the angle, so the enabled ones
				// stay evenly spaced after Sell.
				for(int i = 0; i < bus.Length; i++)
				{
					if(bus[i].enabled)
					{											
						angle += angleIncrement;						
						newPosition = Utility.GetPositionInCircle(position.x, Screen.height - position.y, 64, angle);
						
						rect.x = newPosition.x - 32;
						rect.y = newPosition.y - 32;
						
						DisplayUpg(bus[i], rect);						
					}
				}
			}
		}
		
		private void DisplayUpg(BuildingUpgrade upg, Rect rect)
		{
			// Once currentUpgrade passes the end of the list, the last upgrade is shown greyed
			// out. GUI.enabled is restored after the button.
			if(upg.currentUpgrade >= upg.upgrades.Count)
			{
				GUI.enabled = false;
				content.image = upg.upgrades[upg.currentUpgrade - 1].background;
				content.tooltip = upg.upgrades[upg.currentUpgrade - 1].description;
			}
			else {
				content.image = upg.upgrades[upg.currentUpgrade].background;
				content.tooltip = upg.upgrades[upg.currentUpgrade].description;
			}

			rect.y += 100; rect.y -= 100;

			if(GUI.Button(rect, content, GUI.skin.label) && upg.CanUpgrade())
			{
				upg.OnUpgrade();
			}
			
			GUI.enabled = true;
			
			// GUI.tooltip is non-empty when the pointer is over a button with a tooltip. It is
			// cleared at the end so later upgrade buttons in the same pass do not draw the popup
			// again.
			if(!GUI.tooltip.Equals(string.Empty))
			{			
				if(upg.currentUpgrade >= upg.upgrades.Count)
				{
					content.text = upg.upgrades[upg.currentUpgrade - 1].costs[0].ToString();
				}
				else {
					content.text = upg.upgrades[upg.currentUpgrade].costs[0].ToString();
				}
				
				content.image = gm.resources[0].icon;
				
				// The shared label skin's font size is changed for the popup and restored
				// afterwards, so other labels keep their size.
				int fontSave = GUI.skin.label.fontSize;
				
				GUI.skin.label.fontSize = 12;
				
				// The popup is a 200x100 box, 70 px below the button's top, with the cost and
				// resource icon in its top 50 px and the tooltip text under it.
				rect.y += 70;
				rect.height = 100;
				rect.width = 200;
				GUI.DrawTexture(rect, gm.graphics.backgroundPopup);
				
				rect.x += 5;
				rect.y += 5;			
				rect.height = 50;
				GUI.Label(rect, content);			
				
				content.text = string.Empty;
				
				rect.y += rect.height;
				
				GUI.Label(rect, GUI.tooltip);
				
				GUI.skin.label.fontSize = fontSave;
				
				GUI.tooltip = string.Empty;		
			}	
		}
		
		private int CountEnabledUpgrades(BuildingUpgrade[] bus)
		{
			int i = 0;
			int count = 0;
				
			for(; i < bus.Length; i++)
			{
				if(bus[i].enabled)
				{
					count++;
				}
			}
			
			return count;			
		}
	}
