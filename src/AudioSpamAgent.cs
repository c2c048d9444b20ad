/*
 * Registers its AudioSource, muted, in the AudioSpamManager channel given by channel, which
 * decides each frame whether it is heard, and removes it on destroy.
 */
using UnityEngine;

public class AudioSpamAgent : MonoBehaviour
{
	public AudioSource source;
	public int channel;
	
	AudioSpamManager asm;
	
	void Awake()
	{
		source.mute = true;
		
		asm = AudioSpamManager.Instance;
		asm.channels[channel].sources.Add(source);
	}
	
	void OnDestroy()
	{	
		if(asm != null)
		{
			asm.channels[channel].sources.Remove(source);
		}
	}
}
