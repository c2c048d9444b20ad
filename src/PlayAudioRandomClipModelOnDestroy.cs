/*
 * When the object is destroyed, asks the audio pool to play the clip model at the object's
 * position.
 */
using WelreNo;
using UnityEngine;

public class PlayAudioRandomClipModelOnDestroy : MonoBehaviour
{
	public AudioRandomClipModel clipModel;

	private void OnDestroy()
	{
		Singleton<AudioPool>.Instance.Play(base.transform.position, this.clipModel);
	}
}
