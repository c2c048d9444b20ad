/*
 * When Captured is called, it turns off the linked fog-of-war object entirely.
 */
using UnityEngine;

public class DisableFogOfWar : MonoBehaviour {
	public FogOfWarMaster FOW;
	
	private void Captured()
	{
		FOW.gameObject.SetActive(false);
	}
}
