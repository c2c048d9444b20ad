/*
 * Applies the assigned GUI skin on first OnGUI, then destroys its GameObject.
 */
using UnityEngine;

public class UpdateGUISkin : MonoBehaviour {
	public GUISkin skin;
	void OnGUI() {
		GUI.skin = skin;
		
		Destroy(gameObject);
	}
}
