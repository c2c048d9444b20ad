/*
 * Keeps a constant highlight on a hero: SelectionLight while it is in the first selection group,
 * NormalLight otherwise. This is re-evaluated on every global selection event. Start adds a
 * HighlightableObject if the hero has none. Flashing toggles the highlight's flashing for callers.
 */
using UnityEngine;
using WelreNo;

[RequireComponent(typeof(Unit))]
public class LightHeroesSystem : MonoBehaviour {
    public Color NormalLight;    
    public Color SelectionLight; 
    private GameManager gm;
    private Unit u;
    private HighlightableObject m_Ho;
	
	void Start () {
        HighlightableObject ho = GetComponent<HighlightableObject>();
        if (ho == null)
        {
            gameObject.AddComponent<HighlightableObject>();
            m_Ho = GetComponent<HighlightableObject>();
        }
        else
        {
            m_Ho = ho;
        }
        m_Ho.ConstantOn(NormalLight);
        gm = Singleton<GameManager>.Instance;
        u = GetComponent<Unit>();
        GlobalHooks.onSelectionDelegate += OnSelection;
	}
	
	void OnDestroy()
	{
	    GlobalHooks.onSelectionDelegate -= OnSelection;
	}
    
	void OnSelection()
	{
		// Only the first selection group is checked. Flashing is turned off before the constant
		// color is set, in both branches.
		foreach(Unit u2 in gm.selectionsUnits[0]) {
			if(u2 == u) {
                m_Ho.FlashingOff();
                m_Ho.ConstantOn(SelectionLight);
			    return;
			}
		}
        m_Ho.FlashingOff();
        m_Ho.ConstantOn(NormalLight);
	}

	#region Highlight Hook Method

    public void Flashing() {
        m_Ho.FlashingSwitch();
    }

	#endregion
}
