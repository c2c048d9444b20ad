/*
 * On its first Update it enables the listed GUI components, activates wheel, starts the theme and
 * destroys its own game object. The logo step is therefore skipped at once.
 */
using UnityEngine;

public class LogoTransition : MonoBehaviour {
	public float timeFadeIn;
	public float timeFadeOut;

	public WelreNo.GUIComponent[] components;

	public GameObject wheel;

	public AudioSource theme;

	void Update () {
		Skip ();
	}

	void Skip () {
		foreach (WelreNo.GUIComponent g in components) {
			g.enabled = true;
		}

		wheel.SetActive(true);
		theme.Play ();

		Destroy (this.gameObject);
	}

	private float timepassed = 0;
}
