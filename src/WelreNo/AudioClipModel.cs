/*
 * Serializable pairing of a clip with the AudioPool model index that plays it.
 */
using UnityEngine;

namespace WelreNo {
	[System.Serializable]
	public class AudioClipModel {
		public AudioClip clip;
		public int model;
	}


}
