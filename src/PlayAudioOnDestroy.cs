using UnityEngine;

public class PlayAudioOnDestroy : MonoBehaviour
{
	private void OnDestroy()
	{
		// The AudioSource attached to this same object goes with it, so its clip is played where
		// the object was, at its volume, by a source of its own.
		AudioSource.PlayClipAtPoint(base.audio.clip, base.transform.position, base.audio.volume);
	}
}
