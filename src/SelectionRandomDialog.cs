/*
 * Every instance listens to the global selection event, but only the one whose unit is first in
 * selection group 0 plays a line, without cutting off one already playing.
 */
using UnityEngine;
using WelreNo;

[RequireComponent(typeof(Unit))]
public class SelectionRandomDialog : MonoBehaviour
{
	public AudioRandomizer audioRandomizer;

	GameManager gm;
	Unit unit;
	
	void Start()
	{
		gm = GameManager.Instance;
		unit = GetComponent<Unit>();
		GlobalHooks.onSelectionDelegate += OnSelection;
	}
	
	void OnDestroy()
	{
		GlobalHooks.onSelectionDelegate -= OnSelection;
	}
	
	void OnSelection()
	{
		if(gm.selectionsUnits[0].Count > 0 && gm.selectionsUnits[0][0] == unit)
		{
			audioRandomizer.TryPlay();			
		}
	}
}
