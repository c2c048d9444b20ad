using UnityEngine;


namespace WelreNo {
	/// <summary>
	/// Returns its pooled object to AudioPool once the source stops playing.
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	public class AudioAgent : MonoBehaviour {
		public int indexModel;
		
		// Update is called once per frame
		void Update () {
			// Polled every frame, so the object goes back to the pool within one frame after the
			// clip ends.
			if (!audio.isPlaying) {
				AudioPool.Instance.Unlock (gameObject,indexModel);
			}
		}
	}
}
