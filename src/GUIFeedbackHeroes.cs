/*
 * Shows a pointer at the screen edge for heroes whose position projects outside the screen. Awake
 * makes a hidden copy of modelFeedback for each non-null hero and gives it that hero's icon. Each
 * pass, a pointer is hidden if its hero has any state bit in blockedByAnyStates or is on screen.
 * Otherwise the pointer is turned toward the hero and clamped inside the screen edges.
 */
using UnityEngine;
using System.Collections.Generic;
using WelreNo;

	public class GUIFeedbackHeroes : GUIComponent
	{
		public GameObject modelFeedback;
		
		[CustomSettingFlags(CustomSetting.State)]
		public int blockedByAnyStates;
			
		private GameManager gm;
		
		private RotatableGUIItem[] feedbacks;
		private Rect rect;
		
        public GUIFeedbackHeroes()
        {

        }
		
		void Awake()
		{
			List<RotatableGUIItem> igs = new List<RotatableGUIItem>();
			
			gm = Singleton<GameManager>.Instance;
			
			for(int i = 0; i < gm.heroes.Length; i++)
			{
				if(gm.heroes[i] != null)
				{
					GameObject go = Instantiate(modelFeedback) as GameObject;
					
					RotatableGUIItem ig = go.GetComponent<RotatableGUIItem>();
					ig.icon = gm.heroes[i].GetComponent<Unit>().icon;
					go.SetActive(false);
					igs.Add(ig);
				}
			}
			
			feedbacks = igs.ToArray();
		}
		
        public override void OnNGNGUI()
		{
			for(int i = 0; i < feedbacks.Length; i++)
			{
				if((gm.heroes[i].states & blockedByAnyStates) != 0)
				{
					feedbacks[i].gameObject.SetActive(false);
					continue;
				}
				
				Vector3 position = Camera.mainCamera.WorldToScreenPoint(gm.heroes[i].transform.position);
				// y is flipped to count from the top, so the bounds checks and the clamp use the
				// same frame as Screen.height.
				position.y = Screen.height - position.y;
								
				if(position.x < 0
				|| position.x > Screen.width
				|| position.y < 0
				|| position.y > Screen.height)
				{					
					// Projecting a point one unit in front of the camera gives a reference point
					// on screen. The vector from it to the hero sets the pointer angle.
					Vector3 cameraProj = Camera.mainCamera.WorldToScreenPoint(Camera.mainCamera.transform.position + Camera.mainCamera.transform.forward);
										
					Vector2 target = position;
					target.x -= cameraProj.x;
					target.y -= cameraProj.y;
						
					feedbacks[i].GetComponent<RotatableGUIItem>().angle = Utility.RelativeAngle(target, Vector2.up, Vector3.up);		
	
					// Clamping by half the icon size keeps the whole pointer visible. A 64-pixel
					// icon is held at least 32 pixels from each edge.
					if(position.x < (feedbacks[i].size.x * 0.5f))
					{
						position.x = feedbacks[i].size.x * 0.5f;
					}
					else if(position.x > (Screen.width - feedbacks[i].size.x * 0.5f))
					{
						position.x = Screen.width - feedbacks[i].size.x * 0.5f;					
					}
					
					if(position.y < (feedbacks[i].size.y * 0.5f))
					{
						position.y = feedbacks[i].size.y * 0.5f;
					}
					else if(position.y > (Screen.height - feedbacks[i].size.y * 0.5f))
					{
						position.y = Screen.height - feedbacks[i].size.y * 0.5f;					
					}
					
					feedbacks[i].transform.position = position;
					
					feedbacks[i].gameObject.SetActive(true);
				}				
				else
				{			
					feedbacks[i].gameObject.SetActive(false);
				}
			}
		}
	}
