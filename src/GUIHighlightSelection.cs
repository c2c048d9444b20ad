/*
 * Keeps highlight markers on the selected units and a range ring on the first selected unit.
 * OnSelection runs from the selection hook and grows a pool of markers to the selection size. It
 * parents one marker to each selected unit and hides the rest. It shows the ring when the first
 * unit is not on the hero layer and its first attack handler has a positive range. Each GUI pass
 * rescales the ring only when that range differs from lastRangeValue.
 */
using UnityEngine;
using System.Collections.Generic;
using WelreNo;

	public class GUIHighlightSelection : GUIComponent
	{
		public GameObject highlightor;
		public GameObject rangeFeedback;
		
		private GameManager gm;
		
		/// <summary>
		/// The pool only grows. Entries past the selection count are kept hidden for reuse.
		/// </summary>
		private List<GameObject> highlightPool;
		private Vector3 position;
		private Vector3 scale;
		private GameObject rangeFeedbackInstance;
		
		private float lastRangeValue;
		
		public GUIHighlightSelection()
		{
			
		}
		
		void Awake()
		{
			rangeFeedbackInstance = Instantiate(rangeFeedback) as GameObject;
			rangeFeedbackInstance.SetActive(false);
			
			gm = Singleton<GameManager>.Instance;
			highlightPool = new List<GameObject>();	
			
			position.x = 0;
			position.y = 0.1f;
			position.z = 0;
			
			// Only x and z follow the range; y stays 1.
			scale.y = 1;
			
			GlobalHooks.onSelectionDelegate += OnSelection;
		}
		
		void OnDestroy()
		{
			GlobalHooks.onSelectionDelegate -= OnSelection;
		}
		
		public override void OnNGNGUI ()
		{
			if(gm.selectionsUnits[0].Count > 0
			&& (1 << gm.selectionsUnits[0][0].gameObject.layer) != GameManager.Instance.heroLayer
			&& (float)gm.selectionsUnits[0][0].attackHandlers[0].range > 0 
			&& lastRangeValue != (float)gm.selectionsUnits[0][0].attackHandlers[0].range)
			{				
				//range update
				
				scale.x = (float)gm.selectionsUnits[0][0].attackHandlers[0].range; 
				
				// The range is cached before doubling, so the comparison above sees the raw value.
				// A range of 5 gives a scale of 10 in x and z.
				lastRangeValue = scale.x;
				
				scale.x += scale.x;
				scale.z = scale.x;
				
				rangeFeedbackInstance.transform.localScale = scale;
			}
		}
	
		public void OnSelection()
		{			
			int i = 0;
			
			// The ring is recreated here if it has been destroyed, for example along with a unit
			// it was parented to.
			if(rangeFeedbackInstance == null)
			{
				rangeFeedbackInstance = Instantiate(rangeFeedback) as GameObject;
				rangeFeedbackInstance.SetActive(false);
			}
			
			while(highlightPool.Count < gm.selectionsUnits[0].Count)
			{
				highlightPool.Add(Instantiate(highlightor) as GameObject);
			}
			
			if(gm.selectionsUnits[0].Count > 0
			&& (1 << gm.selectionsUnits[0][0].gameObject.layer) != GameManager.Instance.heroLayer
			&& (float)gm.selectionsUnits[0][0].attackHandlers[0].range > 0)
			{
				rangeFeedbackInstance.SetActive(true);
				rangeFeedbackInstance.transform.parent = gm.selectionsUnits[0][0].transform;
				// The ring is placed under the unit at a world height of 0.1.
				rangeFeedbackInstance.transform.position = new Vector3(gm.selectionsUnits[0][0].transform.position.x, 0.1f, gm.selectionsUnits[0][0].transform.position.z);
				scale.x = (float)gm.selectionsUnits[0][0].attackHandlers[0].range;
				 
				lastRangeValue = scale.x;
				
				scale.x += scale.x;
				scale.z = scale.x;
				
				rangeFeedbackInstance.transform.localScale = scale;
			}
			else
			{
				rangeFeedbackInstance.SetActive(false);
				rangeFeedbackInstance.transform.parent = null;
			}
			
			for(; i < gm.selectionsUnits[0].Count; i++)
			{	
				if(gm.selectionsUnits[0][i] == null)
				{
					continue;
				}
				
				// Pool entries that have been destroyed are replaced before reuse.
				if(highlightPool[i] == null)
				{
					highlightPool[i] = Instantiate(highlightor) as GameObject;
				}
				//if it's already active and already child of x card, do nothing.
				
				if(!highlightPool[i].activeSelf || highlightPool[i].transform.parent != gm.selectionsUnits[0][i].transform)
				{
					highlightPool[i].SetActive(true);
					highlightPool[i].transform.parent = gm.selectionsUnits[0][i].transform;
					highlightPool[i].transform.localPosition = position;
				}
			}
			
			// The leftover pool entries are hidden and unparented; those already inactive are passed
			// over, as a skipped null unit can leave one between active ones.
			for(; i < highlightPool.Count; i++)
			{
				if(highlightPool[i] == null)
				{
					highlightPool[i] = Instantiate(highlightor) as GameObject;
				}
				else if(!highlightPool[i].activeSelf)
				{
					continue;
				}

				highlightPool[i].SetActive(false);
				highlightPool[i].transform.parent = null;
			}
		}
		
	}
