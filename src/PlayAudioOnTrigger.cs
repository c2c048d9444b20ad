/*
 * Start and Update have empty bodies, so the component has no effect.
 */
using UnityEngine;

public class PlayAudioOnTrigger : MonoBehaviour
{
	void Start()
	{
		
	}
	
	void Update()
	{
	
	}
}
