/*
 * Checks the protected buildings every frame and triggers defeat once any has the chosen points
 * quantifier at 1 or below: it raises the lose hook, leaves only the defeat GUI enabled and
 * disables itself. PageUp adds 10000 to the first resource, and PageDown gives the first selected
 * unit 1000 experience.
 */
using System.Collections.Generic;
using UnityEngine;
using WelreNo;

public class WinLooseManager : MonoBehaviour 
{
	public GUIComponent defeatComponent;
	public GameObject[] BuildingsToProtect;
	public int pointQuantifierIndexToCheck;
	private List<Unit> BuildingsUnit;
	
	void Start () {
		BuildingsUnit = new List<Unit>();
		for(int i = 0; i < BuildingsToProtect.Length; i++)
		{
			BuildingsUnit.Add(BuildingsToProtect[i].GetComponent<Unit>());
		}
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.PageUp))
			GameManager.Instance.resourceManagers[0].resources[0] += 10000;
		
		if (Input.GetKeyDown(KeyCode.PageDown))
		{
			GameManager gm = GameManager.Instance;
			if (gm.selectionsUnits[0].Count > 0)
			{
				Leveling lvl = gm.selectionsUnits[0][0].GetComponent<Leveling>();
				MetaData meta = gm.selectionsUnits[0][0].GetComponent<MetaData>();
				if (lvl != null && meta != null)
				{
					meta.characteristics[lvl.experience] += 1000;
					lvl.Check();
				}
			}
		}
		
		for(int i = 0; i < BuildingsUnit.Count; i++)
		{
			Unit unit = BuildingsUnit[i];
			foreach (PointsQuantifier value in unit.defendHandler.pointsQuantifiers)
			{
				if (value.index == this.pointQuantifierIndexToCheck && value.value <= 1.0f)
				{
					GlobalHooks.OnLose();
					GUIManager.Instance.DisableComponentsExcept(defeatComponent);
					// Disabling stops the checks from running again in later frames.
					this.enabled = false;
				}
			}
		}
	}

}
