/*
 * On Awake, this adds a HighlightableObject and switches on its occluder mode.
 */
using UnityEngine;

public class OccluredON : MonoBehaviour {

	void Awake()
	{
		HighlightableObject ho = gameObject.AddComponent<HighlightableObject>();
		ho.OccluderOn();
	}	
}
