using UnityEngine;

public class PlayAudioOnDestroy : MonoBehaviour
{
	private void OnDestroy()
	{
		// Plays the AudioSource attached to this same object as it is destroyed.
		base.audio.Play();
	}
}
