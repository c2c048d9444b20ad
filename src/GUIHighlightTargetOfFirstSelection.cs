/*
 * Puts a single highlight marker on the target of the first selected unit while that unit's first
 * order is an attack with a live target, and hides the marker otherwise. The marker is created on
 * the first pass with a selection and follows its target by reparenting.
 */
using UnityEngine;
using WelreNo;

	public class GUIHighlightTargetOfFirstSelection : GUIComponent
	{
		public GameObject highlightor;
		
		GameManager gm;
		GameObject instance;
		
		private Vector3 position;
		
		private GameObject lastTarget;
		
		public GUIHighlightTargetOfFirstSelection()
		{
			
		}
		
		void Awake()
		{
			gm = Singleton<GameManager>.Instance;		
			position.x = 0;
			position.y = 0.1f;
			position.z = 0;
		}
		
		public override void OnNGNGUI ()
		{
			if(gm.selectionsUnits[0].Count > 0)
			{
				// The marker is recreated if it has been destroyed, for example along with a
				// target it was parented to.
				if(instance == null)
				{
					instance = Instantiate(highlightor) as GameObject;
				}
				if(gm.selectionsUnits[0][0].orders.Count > 0
				&& gm.selectionsUnits[0][0].orders[0].type == Order.Type.Attack
				&& gm.selectionsUnits[0][0].orders[0].target != null)
				{
					instance.SetActive(true);
					instance.transform.parent = gm.selectionsUnits[0][0].orders[0].target.transform;
					instance.transform.localPosition = position;
					return;
				}
			}
			if(instance != null)
			{
				instance.SetActive(false);			
			}
		}
	}
