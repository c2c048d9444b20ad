using UnityEngine;

public class PlayRandomAudioOnDestroy : MonoBehaviour
{
	public AudioRandomizer randomizer;

	private void OnDestroy()
	{
		// The assigned randomizer picks the clip and volume on its source, which goes with this
		// object; they are played where the object was by a source of their own.
		this.randomizer.Play();
		AudioSource.PlayClipAtPoint(this.randomizer.source.clip, base.transform.position, this.randomizer.source.volume);
	}
}
