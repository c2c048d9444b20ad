using UnityEngine;
using WelreNo;

/// <summary>
/// Incomes Value added to user resource when Unit die.
/// When a Unit subscribe to incomes, it will give it's resource
/// value to the player when it die.
/// </summary>
[RequireComponent(typeof(ResourceManagerConnector), typeof(Unit))]
public class IncomesOnDeath : MonoBehaviour {
	
	[ListResource]
	public float[] incomesOnDeath;
	
	void Start()
	{
		// Pays out before death handling finishes, while the unit's position is still valid.
		GetComponent<Unit>().hooks.onPreDeathDelegate += HookOnDeath;
	}
	
	void OnDestroy()
	{
		GetComponent<Unit>().hooks.onPreDeathDelegate -= HookOnDeath;
	}
	
	/// <summary>
	/// Hook method to subscribe to Unit for incomes.
	/// </summary>
	/// <param name="u">
	/// Unit incoming in this script.
	/// A <see cref="Unit"/>
	/// </param>
	void HookOnDeath(Unit u)
	{
		// Entry i pays resource i, so the array must not be longer than the resource list.
		var rm = GetComponent<ResourceManagerConnector>().resourceManager;
		
		for (int i=0; i<incomesOnDeath.Length; ++i) {
			NGNText text = new NGNText() { 
				color=Color.yellow, 
				duration=1.5f,
				position=Camera.mainCamera.WorldToScreenPoint(transform.position), 
				text= "+ " + incomesOnDeath[i]};
			
			text.updater += FadeOutIncome;
			
			// Resources are still credited when there is no text list to show the gain.
			if (Singleton<GUIManager>.Instance.texts != null) {
				Singleton<GUIManager>.Instance.texts.Add(text);
			}
			rm.resources[i] += incomesOnDeath[i];
		}
	}
	
	//Display Income +X When Unit Die
	private static void FadeOutIncome(NGNText text) {
		GUI.color = text.color;
		// Screen points count y from the bottom and GUI from the top, hence the flip.
		Rect guiPos = new Rect(text.position.x, Screen.height-text.position.y, 100, 100);
		GUI.Label(guiPos, text.text);
		// Alpha is the remaining time over 1.5 s. Example: 0.75 s left gives alpha 0.5.
		text.color.a = text.duration/1.5f;
		text.duration -= GameManager.deltaTime;
	}
}
