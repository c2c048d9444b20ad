/*
 * Serializable set of clips that AudioPool picks one from at random, with the model index that
 * plays it.
 */
using UnityEngine;

namespace WelreNo {
	[System.Serializable]
	public class AudioRandomClipModel {
		public AudioClip[] clips;
		public int model;
	}

}
