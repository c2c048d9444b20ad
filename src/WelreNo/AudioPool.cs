/*
 * Pools audio emitters. Awake builds one stack per model prefab, holding countPerModel inactive
 * copies. Play takes one for a model index, places it at a point or under a parent, sets the clip
 * and starts it. Unlock puts it back under the pool and deactivates it. The AudioAgent on each
 * copy calls Unlock when playback stops, so every model needs that component and an audio source.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace WelreNo {
	public class AudioPool : Singleton<AudioPool>
	{
		
		public GameObject[] models; // the models - all must have an audio source
		
		/// <summary>
		/// Starting stack size per model, not a cap: Lock creates more when a stack is empty.
		/// </summary>
		public int countPerModel = 8;
		
		private Stack<GameObject>[] pools;

		void Awake() {
			
			// Allocation memoire
			this.pools = new Stack<GameObject>[this.models.Length];
			for (int i = 0; i < this.pools.Length; i++) 
			{
				this.pools [i] = new Stack<GameObject>(this.countPerModel);
				for (int j = 0; j < this.countPerModel; j++) 
				{
					GameObject go = Instantiate( this.models[i] ) as GameObject;
					go.GetComponent<AudioAgent>().indexModel = i;
					go.SetActive(false);
					go.transform.parent = this.transform;
					this.pools[i].Push(go);
				}
			}
			
		}
		
		public AudioSource Play(Vector3 pos,AudioRandomClipModel randomClipModel) {
			AudioClip c;
			// Random.Range with int bounds excludes the max, so any clip can be picked; a single
			// clip is used directly, and an empty array throws on index 0.
			if (randomClipModel.clips.Length > 1) {
				c = randomClipModel.clips[UnityEngine.Random.Range(0, randomClipModel.clips.Length)];
			} else
			{
				c = randomClipModel.clips[0];
				
			}
			return this.Play (pos, c,randomClipModel.model);
		}


		public AudioSource Play(Vector3 pos,AudioClipModel clipModel) {
			return this.Play (pos, clipModel.clip, clipModel.model);
		}
		
		
		public AudioSource Play(Vector3 pos, AudioClip clip, int indexModel)
		{
			GameObject go = Lock(indexModel);
			// Detached from the pool so it plays at a world position.
			go.transform.parent = null;
			go.transform.position = pos;
			go.audio.clip = clip;
			go.audio.Play ();
			return go.audio;
		}
		
		public AudioSource Play(Transform parent, AudioRandomClipModel randomClipModel) {
			AudioClip c;
			if (randomClipModel.clips.Length > 1) {
				c = randomClipModel.clips[UnityEngine.Random.Range(0, randomClipModel.clips.Length)];
			} else
			{
				c = randomClipModel.clips[0];
				
			}
			return this.Play (parent, c,randomClipModel.model);
		}
		
		public AudioSource Play(Transform parent, AudioClipModel clipModel) {
			return this.Play (parent, clipModel.clip, clipModel.model);
		}
		
		
		
		public AudioSource Play(Transform parent, AudioClip clip, int indexModel)
		{
			GameObject go = Lock(indexModel);
			// Parented playback follows the parent while it plays.
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			go.audio.clip = clip;
			go.audio.Play ();
			return go.audio;
		}
		
		private GameObject Lock (int indexModel) 
		{
			GameObject go;
			// An empty stack instantiates a new copy and tags it with its model index, so Unlock
			// returns it to the right stack.
			if (this.pools[indexModel].Count > 0) {
				go = this.pools[indexModel].Pop();
			} else {
				go = Instantiate(this.models[indexModel]) as GameObject;
				// on stocke l'indice du model
				go.GetComponent<AudioAgent>().indexModel = indexModel;
				
			}
			go.SetActive(true);
			return go;
		}
		
		// indique qu'un emetteur a fini
		public void Unlock(GameObject go, int indexModel)
		{
			// Point de chute
			go.transform.parent = this.transform;
			// Deactivated so it is silent and hidden until Lock pops it again.
			go.SetActive(false);
			this.pools[indexModel].Push(go);
		}
		
	}
}
