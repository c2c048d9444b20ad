using UnityEngine;

/// <summary>
/// While enabled, gives the Light on the same object a new random intensity every frame, between
/// minIntensity and maxIntensity.
/// </summary>
[RequireComponent(typeof(Light))]
public class flickeringLight : MonoBehaviour {
	public float minIntensity = 0;
	public float maxIntensity = 5;

	Light flickered;

	void Awake () {
		flickered = GetComponent<Light>();
	}

	void Update () {
		flickered.intensity = Random.Range(minIntensity, maxIntensity);
	}
}
