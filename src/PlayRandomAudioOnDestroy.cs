using UnityEngine;

public class PlayRandomAudioOnDestroy : MonoBehaviour
{
	public AudioRandomizer randomizer;

	private void OnDestroy()
	{
		// Playback is left to the assigned randomizer.
		this.randomizer.Play();
	}
}
