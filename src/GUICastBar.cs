/*
 * Draws a progress bar for the first skill slot of the first selected unit whose skill must be
 * cast. The bar and its texture coordinates widen together as the cast proceeds, inside a rect
 * laid out once by the GUIPlacer in Awake.
 */
using UnityEngine;
using WelreNo;

	public class GUICastBar : GUIComponent 
	{
		public GUIPlacer position;
		
		private GameManager gm;
		
		private Rect rect;
		private Rect textureRect;
		
		public GUICastBar()
		{
			
		}
		
		void Reset()
		{
			position = new GUIPlacer("Cast Bar");
		}
		
		void Awake()
		{
			gm = Singleton<GameManager>.Instance;
		
			position.ProcessLoopData(1, ref rect);
			
			textureRect = new Rect(0, 0, 1, 1);
		}
		
		public override void OnNGNGUI ()
		{
			if(gm.selectionsUnits[0].Count == 0
			|| gm.selectionsUnits[0][0].skills == null)
			{
				return;
			}
			
			foreach(SkillSlot ss in gm.selectionsUnits[0][0].skills.slots)
			{
				if(ss.skill != null && ss.skill.mustCast)
				{
					// A castTime of 2 with 0.5 remaining gives (2 - 0.5) / 2 = 0.75, so the bar
					// and the sampled texture are three quarters wide.
					float rate = ((float)ss.skill.castTime - ss.skill.castTimeRemaining) / (float)ss.skill.castTime;
					rect.width = position.absoluteWidth * rate;
					textureRect.width = rate;
					GUI.DrawTextureWithTexCoords(rect, gm.graphics.captureBar, textureRect);
					break;
				}
			}		
		}
	}
