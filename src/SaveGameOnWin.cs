/*
 * On a win, stores the loaded level index followed by '&' in player prefs under "save" plus the
 * slot in use (slot 0 by default): level 5 in slot 2 gives save2 = 5&.
 */
using UnityEngine;
using WelreNo;

public class SaveGameOnWin : MonoBehaviour 
{
	[CustomSetting(CustomSetting.Characteristic)]
	
	public int level;

		
	private void Start() 
	{
		GlobalHooks.onWinDelegate += OnWin;
	}
	
	private void OnDestroy()
	{
		GlobalHooks.onWinDelegate -= OnWin;
	}
	
	private void OnWin()
	{
		string save = Application.loadedLevel + "&";
		
		Debug.Log(save);
		
		PlayerPrefs.SetString("save" + PlayerPrefs.GetInt("usingSlot", 0), save);
		
		PlayerPrefs.Save();
	}
	
}
