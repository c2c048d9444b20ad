/*
 * Serializable helper that plays a random clip from clips on the given AudioSource, optionally
 * with a random volume boost.
 */
using UnityEngine;

[System.Serializable]
public class AudioRandomizer
{
	public AudioSource source;
	public AudioClip[] clips;
	
	[Range(0f, 1f)]
	public float addRandomVolume;
	
	public float lastRandomVolume { get; set; }
	
	public void Play()
	{
		AudioClip clip;
		
		if(clips.Length > 1)
		{
			clip = clips[Random.Range(0, clips.Length)];
		}
		else
		{
			clip = clips[0];
		}
		
		source.clip = clip;
		
		if(addRandomVolume > 0f)
		{
			// Removing the previous boost first keeps the volume at base plus at most
			// addRandomVolume: with base 0.5, boosts of 0.1 then 0.15 give 0.6 then 0.65.
			source.volume -= lastRandomVolume;
			
			lastRandomVolume = Random.Range(0f, addRandomVolume);
			
			source.volume += lastRandomVolume;
		}
		
		source.Play();
	}
	public void TryPlay()
	{
		if(source.isPlaying == false)
		{
			Play();
		}
	}
}
