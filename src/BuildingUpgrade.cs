/*
 * Walks a building through an ordered list of upgrades, one per OnUpgrade call. CanUpgrade checks
 * the next entry's costs against the shared resource array, and OnUpgrade spends them, adds the
 * status, toggles module objects and advances currentUpgrade; Start must run first to fetch the
 * connector.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(WelreNo.Unit))]
[RequireComponent(typeof(WelreNo.ResourceManagerConnector))]
public class BuildingUpgrade : MonoBehaviour {

	[System.Serializable]
	public class Upgrade{
		public WelreNo.Status status;
		public Texture2D background;
		[ListResourceAttribute()]
		public float[] costs;
		public string description;
		public GameObject[] modulesToEnable;
		public GameObject[] modulesToDisable;
	}

	/// <summary>
	/// Index of the next upgrade; equals upgrades.Count once all are applied.
	/// </summary>
	public int currentUpgrade;
	public List<Upgrade> upgrades;
	WelreNo.ResourceManagerConnector rmc;

	void Start(){
		rmc = GetComponent<WelreNo.ResourceManagerConnector>();
	}

	public bool CanUpgrade(){
		if (currentUpgrade >= upgrades.Count){
			return false;
		}
		for ( int i = 0 ; i < upgrades[currentUpgrade].costs.Length ; i++){
			// Cost i is compared with resource i, so costs must follow the resource order.
			if (rmc.resourceManager.resources[i] < upgrades[currentUpgrade].costs[i]){
				return false;
			}
		}
		return true;
	}

	public void OnUpgrade(){
		// Spends without rechecking affordability, so call CanUpgrade first.
		for ( int i = 0 ; i < upgrades[currentUpgrade].costs.Length ; i++){
			rmc.resourceManager.resources[i] -= upgrades[currentUpgrade].costs[i];
		}
		GetComponent<WelreNo.Unit>().AddStatus(upgrades[currentUpgrade].status);
		foreach (GameObject go in upgrades[currentUpgrade].modulesToEnable){
			go.SetActive(true);
		}
		foreach (GameObject go in upgrades[currentUpgrade].modulesToDisable){
			go.SetActive(false);
		}
		currentUpgrade++;
	}
}
