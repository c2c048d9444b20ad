/*
 * Limits how many sounds of each channel are heard at once. Each frame it mutes every registered
 * source. Then, per channel, it unmutes at most maxInstances of those playing near the camera,
 * favouring closer ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioSpamManager : Singleton<AudioSpamManager>
{
	public Channel[] channels;
	
	[System.Serializable]
	public class Channel
	{
		public int maxInstances;
		
		public List<AudioSource> sources { get; private set; }
		
		public Channel()
		{
			sources = new List<AudioSource>();
		}
	}
	
	class DistSource
	{
		public float distance;
		public AudioSource source;
	}

	void Update()
	{
		List<DistSource> distSources = new List<DistSource>();
		
		Vector3 camPos = Camera.mainCamera.transform.position;
		
		foreach(Channel c in channels)
		{
			foreach(AudioSource s in c.sources)
			{
				// The range test is a square on x and z, not a sphere: camera x 10 and source x 40
				// with maxDistance 25 fail it.
				if((s.isPlaying == true) && (camPos.x > s.transform.position.x ? (camPos.x - s.transform.position.x < s.maxDistance) : (s.transform.position.x - camPos.x < s.maxDistance))
					&& (camPos.z > s.transform.position.z ? (camPos.z - s.transform.position.z < s.maxDistance) : (s.transform.position.z - camPos.z < s.maxDistance)))
				{
					Vector3 dist = camPos - s.transform.position;
					
					if(distSources.Count < c.maxInstances)
					{
						distSources.Add (new DistSource () {distance = dist.sqrMagnitude, source = s});
					}
					else
					{
						// When the list is full, the first entry farther than the new source is
						// found, and then the farthest entry from there to the end is overwritten.
						// Squared distances keep the same order without a square root.
						for(int n = 0; n < distSources.Count; n++)
						{
							if(distSources[n].distance > dist.sqrMagnitude)
							{
								DistSource bestCandidate = distSources[n];
								
								for(int k = n + 1; k < distSources.Count; k++)
								{
									if(distSources[k].distance > bestCandidate.distance)
									{
										bestCandidate = distSources[k];
									}
								}
								
								bestCandidate.distance = dist.sqrMagnitude;
								bestCandidate.source = s;
								break;
							}
						}
					}
				}

				s.mute = true;
			}
			
			foreach(DistSource ds in distSources)
			{
				ds.source.mute = false;
			}
			
			distSources.Clear();
		}
	}
}
