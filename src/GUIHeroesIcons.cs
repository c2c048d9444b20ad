/*
 * Draws a GUIPlacer-laid row or column of hero icon buttons. Each icon has its points quantifier
 * bars beneath it, a level-up marker when an empty skill slot has a reachable root skill, a
 * highlight when selected, and a blinking warning when its shield quantifier is low. Clicking an
 * icon replaces the first selection group with that hero and raises the selection hook. The
 * selected flags are rebuilt by OnSelection, which Awake registers and OnDestroy removes.
 */
using UnityEngine;
using WelreNo;

    public class GUIHeroesIcons : GUIComponent
    {

        public GUIPlacer position;
        public float heightBar;
        public Rect levelUpRect;
        
		[CustomSetting(CustomSetting.PointQuantifier)]
		public int shieldPQ;
		
		[Range(0,1)] public float blinkThreshold;
		public Color blinkWarningColor;
		public float blinkTimeSpeed;
		
        private GameManager gm;
        private Rect rect;
		private Rect drawRect;
		private Rect textureRect;	
		
		/// <summary>
		/// Holds one flag per gm.heroes entry, at the same index.
		/// </summary>
		private bool[] selected;
		
		private float blinkTime;

        public GUIHeroesIcons()
        {
			
        }

		void Reset()
		{
			position = new GUIPlacer("Heroes");
			heightBar = 5;
		}
		
        void Awake()
        {
            gm = Singleton<GameManager>.Instance;
			
			textureRect.x = 0;
			textureRect.y = 0;
			textureRect.height = 1;
			
			drawRect.width = position.absoluteWidth;
			drawRect.height = heightBar;
			
			selected = new bool[gm.heroes.Length];
			
			GlobalHooks.onSelectionDelegate += OnSelection;
        }
		
		void OnDestroy()
		{
			GlobalHooks.onSelectionDelegate -= OnSelection;
		}
		
		void OnSelection()
		{
			for(int i = 0; i < selected.Length; i++)
			{
				selected[i] = false;
			}
			
			foreach(Unit u in gm.selectionsUnits[0])
			{
				// Only units whose layer bit is in heroLayer are compared with the heroes array,
				// and the inner loop stops at the first equal entry.
				if((1 << u.gameObject.layer & gm.heroLayer) != 0)
				{
					for(int i = 0; i < gm.heroes.Length; i++)
					{
						if(u == gm.heroes[i])
						{
							selected[i] = true;
							break;
						}
					}
				}
			}
		}

        public override void OnNGNGUI()
        {
			int i = 0;
			
			position.ProcessLoopData(gm.heroes.Length, ref rect);
			
			foreach (Unit u in gm.heroes)
			{
				// Inactive heroes still advance the slot position, so the remaining icons keep
				// their places.
				if(!u.gameObject.activeSelf)
				{
					i++;
					rect.x += position.xLoop;
					rect.y += position.yLoop;
					continue;
				}
				
				if(GUI.Button(rect, u.icon, GUI.skin.box))
				{
					gm.selectionsUnits[0].Clear();
					gm.selectionsUnits[0].Add(u);
					
                    GlobalHooks.OnSelection();
                    // The click event is consumed so other GUI code in the same pass does not act
                    // on it.
                    Event.current.Use();
				}
				
				// The rate starts at full, so a hero with no quantifier matching shieldPQ blinks
				// only when blinkThreshold is 1.
				float shieldPointsRate = 1;
							
				drawRect.x = rect.x;
				drawRect.y = rect.y + position.absoluteHeight;
				
				foreach(PointsQuantifier pq in u.defendHandler.pointsQuantifiers)
				{
					textureRect.width = pq.value / (float)pq.maxValue;
					drawRect.width = textureRect.width * position.absoluteWidth;
					GUI.DrawTextureWithTexCoords(drawRect, gm.pointsQuantifiers[pq.index].texture, textureRect, false);										
					
					if(pq.index == shieldPQ)
					{
						shieldPointsRate = pq.value/(float)pq.maxValue;
					}
					// Bars stack downward heightBar pixels apart, starting just below the icon.
					drawRect.y += heightBar;
				}
				
				if(GotSkillToUp(u))
				{
					// levelUpRect is an offset from drawRect, which after the loop sits just below
					// the last bar.
					Rect rrect = levelUpRect;
					rrect.x += drawRect.x;
					rrect.y += drawRect.y;
					GUI.DrawTexture(rrect, gm.graphics.levelUp);			
				}
				
				if(selected[i])
				{
					GUI.DrawTexture(rect, gm.graphics.selectedHero);
				}
				
				if(shieldPointsRate <= blinkThreshold)
				{
					// blinkTime is a single counter shared by all low-shield heroes. The warning
					// shows for blinkTimeSpeed, stays hidden for the next blinkTimeSpeed, then
					// resets; a speed of 0.5 gives half a second on and half off.
					if(blinkTime <= blinkTimeSpeed)
					{
						blinkTime += GameManager.deltaTime;
						Color save = GUI.color;
						GUI.color = blinkWarningColor;
						GUI.DrawTexture(rect, gm.graphics.selectedHero);
						GUI.color = save;
					}
					else if(blinkTime <= (blinkTimeSpeed + blinkTimeSpeed))
					{
						blinkTime += GameManager.deltaTime;
					}
					else 
					{
						blinkTime = 0;
					}					
				}
				
				i++;
				rect.x += position.xLoop;
				rect.y += position.yLoop;
			}
        }
		
		bool GotSkillToUp(Unit u)
		{
			Skills skills = u.skills;
			
			foreach(SkillSlot skillslot in skills.slots)
			{
				// A slot counts only while it is empty. Its root successors are checked, and the
				// first one whose conditions all pass returns true.
				foreach(SkillSuccessor skillsucc in skillslot.rootSkills)
				{					
					if(skillslot.skill != null)
					{
						continue;
					}
					
					bool hasAccess = true;
							
					foreach(WelreNo.Conditions.SkillSuccessor.SkillSuccessorCondition check in skillsucc.requirements.conditions)
					{
						if(!check.Check(u))
						{
							hasAccess = false;
							break;
						}
					}
					
					if(hasAccess)
					{
						return true;
					}
				}
			}
			return false;
		}
    }
