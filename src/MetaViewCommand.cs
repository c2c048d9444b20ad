/*
 * OnCommand places a range marker at each unit carrying any of the required tags, reusing pooled
 * markers, and sets gui. While gui is set, OnGUI draws one icon for each upgrade a building has
 * taken, in a row beside that unit. MetaViewDisablerCommand undoes both.
 */
using UnityEngine;
using System.Collections.Generic;
using WelreNo;

public class MetaViewCommand : ShortcutCommand
{
	public GameObject rangeFeedback;
	[CustomSettingFlags(CustomSetting.Tag)]
	public int requireAnyTags;
	
	public List<GameObject> rangeFeedbackPool { get; private set; }
	
	public bool gui { get; set; }
	
	GameManager gm;
	
	void Awake()
	{
		this.gm = GameManager.Instance;
		this.rangeFeedbackPool = new List<GameObject>();
	}
	
	public override void OnCommand()
	{
		this.gui = true;
		
		int i = 0;
		foreach (Unit unit in this.gm.units)
		{
			if ((unit.defendHandler.tags & requireAnyTags) != 0)
			{
				if (i >= this.rangeFeedbackPool.Count)
				{
					GameObject go = Object.Instantiate(this.rangeFeedback, unit.transform.position, Quaternion.identity) as GameObject;
				
					// The marker spans twice the first attack handler's range on x and z and 1 on
					// y, so a range of 5 gives 10, 1, 10.
					Vector3 scale = new Vector3(unit.attackHandlers[0].range, 1.0f, 0.0f);
					scale.x += scale.x;
					scale.z = scale.x;
				
					go.transform.localScale = scale;
				
					this.rangeFeedbackPool.Add(go);
				}
				else
				{
					this.rangeFeedbackPool[i].SetActive(true);
					this.rangeFeedbackPool[i].transform.position = unit.transform.position;
					
					Vector3 scale = new Vector3(unit.attackHandlers[0].range, 1.0f, 0.0f);
					scale.x += scale.x;
					scale.z = scale.x;
					
					this.rangeFeedbackPool[i].transform.localScale = scale;
				}
				
				i++;
			}
		}
	}
	
	void OnGUI()
	{
		if (this.gui == false)
			return;
		
		foreach (Unit unit in this.gm.units)
		{
			BuildingUpgrade[] upgrades = unit.GetComponents<BuildingUpgrade>();
			
			if (upgrades.Length > 0)
			{
				Vector2 pos = Camera.mainCamera.WorldToScreenPoint(unit.transform.position);
				// Screen points count y from the bottom but GUI rects count it from the top, so y
				// is flipped here.
				pos.y = Screen.height - pos.y;
				
				Rect rect = new Rect(pos.x - 16.0f, pos.y, 16.0f, 16.0f);
			
				foreach (BuildingUpgrade upgrade in upgrades)
				{
					if (upgrade.enabled && upgrade.currentUpgrade > 0)
					{
						// currentUpgrade counts the upgrades taken, so 0 means none, and level n
						// draws entry n - 1.
						GUI.DrawTexture(rect, upgrade.upgrades[upgrade.currentUpgrade - 1].background);
						rect.x += 16.0f;
					}
				}
			}
		}
	}
}
