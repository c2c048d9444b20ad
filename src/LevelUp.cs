/*
 * At the end of each wave number listed in a stage, this adds 1000 to that stage's hero's
 * experience characteristic, then calls its Leveling Check.
 */
using UnityEngine;
using System.Collections.Generic;
using WelreNo;

public class LevelUp : MonoBehaviour {
	
	[CustomSettingAttribute(CustomSetting.Characteristic)]
	public int experience;
	
	
	[System.Serializable]
	public class LevelStage {
		public GameObject hero;
		public List<int> waveNumber;
	}
	public LevelStage[] levelUp;
				
	void Awake()
	{
		GlobalHooks.onWaveEndDelegate += OnWaveEnd;
	}
	
	void OnDestroy()
	{
		GlobalHooks.onWaveEndDelegate -= OnWaveEnd;
	}
	
	void OnWaveEnd (int i)
	{
		foreach(LevelStage l in levelUp) {
			// A wave number listed twice in one stage grants the bonus twice.
			foreach(int n in l.waveNumber) {
				if (i == n)
				{
					l.hero.GetComponent<MetaData>().characteristics[experience] += 1000;
					l.hero.GetComponent<Leveling>().Check();
				}
			}
		}
	}
}
