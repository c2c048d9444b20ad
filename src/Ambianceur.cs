/*
 * Drives the battle music from game events through one AudioSource, so each switch replaces what
 * was playing. A wave start plays an intro after a delay, and LateUpdate then keeps loop1 going
 * during the fight. A hit on the headquarters fades into loop2 or loop3 by its remaining share of
 * health. Wave end, win and lose each play an outro and clear inFight, which stops LateUpdate from
 * restarting a loop.
 */
using UnityEngine;
using System.Collections;
using WelreNo;

public class Ambianceur : MonoBehaviour
{
	public AudioSource source;
	
	public float introFightDelay;
	public AudioClip introFight;
	public AudioClip outroFight;
	
	public AudioClip loop1;
	public AudioClip loop2;
	public AudioClip loop3;
	
	public AudioClip outroWin;
	public AudioClip outroLose;
	
	GameManager gm;
	PointsQuantifier hp;
	
	bool inAreaHQ = false;
	bool inLoop = false;
	
	bool inFight = false;
	
	AudioClip nextClip;
	float musicVolume;
	
	void Awake()
	{
		gm = GameManager.Instance;
		musicVolume = source.volume;
		
		// Only the first health quantifier of the headquarters is kept; if the list is empty, hp
		// stays null.
		foreach(PointsQuantifier p in gm.headQuarter.defendHandler.pointsQuantifiers)
		{
			hp = p;
			break;
		}
		
		gm.headQuarter.hooks.onDefendDelegate += OnDefendHQ;
		
		GlobalHooks.onWinDelegate += OnWin;
		GlobalHooks.onLoseDelegate += OnLose;
		
		GlobalHooks.onWaveStartDelegate += OnWaveStart;
		GlobalHooks.onWaveEndDelegate += OnWaveEnd;
	}
	
	void OnDestroy()
	{
		if(gm.headQuarter != null)
		{
			gm.headQuarter.hooks.onDefendDelegate -= OnDefendHQ;
		}

		GlobalHooks.onWinDelegate -= OnWin;
		GlobalHooks.onLoseDelegate -= OnLose;
		
		GlobalHooks.onWaveStartDelegate -= OnWaveStart;
		GlobalHooks.onWaveEndDelegate -= OnWaveEnd;
	}
	
	void OnWaveStart(int n)
	{
		inFight = true;
		
		source.clip = introFight;
		// The product reduces to 44100 × introFightDelay, a delay counted in samples at 44.1 kHz;
		// a delay of 2 gives 88200 samples, about two seconds.
		source.Play((ulong)((44100f / source.clip.samples) * source.clip.samples * introFightDelay));
	}
	
	void OnWaveEnd(int n)
	{
		source.clip = outroFight;
		source.Play();
		
		inFight = false;
	}
	
	void OnWin()
	{
		source.clip = outroWin;
		source.Play();
		
		inFight = false;
	}
	
	void OnLose()
	{
		source.clip = outroLose;
		source.Play();
		
		inFight = false;
	}

	void OnDefendHQ(Unit u)
	{	
		// At or above half health the target is loop2, below half it is loop3; the nextClip test
		// skips a fade already heading to that clip.
		if(hp.value / hp.maxValue >= 0.5f)
		{
			if(nextClip != loop2)
			{
				StartCoroutine(FadeOut(loop2, 1.5f));
			}
		}
		else
		{
			if(nextClip != loop3)
			{
				StartCoroutine(FadeOut(loop3, 1.5f));
			}
		}
	}
	
	void LateUpdate()
	{
		if(inFight)
		{
			if(inAreaHQ)
			{
				if(!inLoop)
				{
					inLoop = true;
					
					if(hp.value / hp.maxValue >= 0.5f)
					{
						StartCoroutine(FadeOut(loop2, 1.5f));
					}
					else
					{
						StartCoroutine(FadeOut(loop3, 1.5f));
					}
				}
			}
			else
			{
				// Outside the headquarters area, loop1 restarts whenever the source falls silent,
				// which is how it follows the intro once that ends.
				if(source.isPlaying == false)
				{
					source.clip = loop1;
					source.Play();
				}
			}
		}
	}
	
	int GetCountEnnemies()
	{
		int nb = 0;
		
		Team playerTeam = gm.GetTeam(gm.playerTeam);

		foreach(Unit u in gm.units)
		{
			if(playerTeam.IsAllied(u.team) == false)
			{
				nb++;
			}
		}
		
		return nb;
	}
	
	/// <summary>
	/// Volume falls linearly to zero over fadeTime in game time, then is restored before the new
	/// clip starts so it plays at full volume (the one of Awake, so that a fade started during
	/// another does not keep its lowered volume). nextClip is set at once so repeat calls can see
	/// the pending target.
	/// </summary>
	IEnumerator FadeOut(AudioClip clip, float fadeTime)
	{
		Debug.Log("s");
        float restoreVolume = musicVolume;
        float timeRemaining = fadeTime;
		
		nextClip = clip;

        while (timeRemaining > 0.0f)
        {
            // With fadeTime 1.5, after 0.5 s of game time the volume is two thirds of
            // restoreVolume.
            timeRemaining -= GameManager.deltaTime;
            source.volume = restoreVolume * timeRemaining / fadeTime;
            yield return new WaitForEndOfFrame();
        }
		
		source.volume = restoreVolume;
        source.clip = clip;
        source.Play ();
		Debug.Log("E");
	}
}
