using UnityEngine;
using System.Collections;
using WelreNo;

[RequireComponent(typeof(Unit))]
public class BlinkTextureOnDefend : MonoBehaviour
{
	public GUIPlacer position;
	public Texture2D texture;
	public float time;
	public int repeat;
	
	Rect rect;
	float maxShowTime;
	
	bool call = false;
	bool show = false;

	void Reset()
	{
		position = new GUIPlacer("Blink");
	}
	
	void Start()
	{
		GetComponent<Unit>().hooks.onDefendDelegate += OnDefend;
		position.ProcessLoopData(1, ref rect);
		// Each of the repeat cycles is half shown, half hidden: time 2 and repeat 4 give 0.25 s
		// visible per cycle. repeat must not be 0.
		maxShowTime = time / repeat * 0.5f;
	}
	
	/// <summary>
	/// Drawing is only valid inside OnGUI, so the defend hook only sets a flag and the blink
	/// restarts here; the coroutine only tells when the texture shows.
	/// </summary>
	void OnGUI()
	{
		if(call)
		{
			call = false;
			
			this.StopAllCoroutines();
			StartCoroutine(Fade());
		}
		if(show)
			GUI.DrawTexture(rect, texture);
	}

	void OnDefend(Unit u)
	{
		call = true;
	}
	
	IEnumerator Fade()
	{
		float timepassed = 0f;
		
		// The blink stops if the game is paused with timeScale at 0.
		for(int i = 0; i < repeat && GameManager.Instance.timeScale != 0f; )
		{
			show = timepassed < maxShowTime;
			
			yield return new WaitForEndOfFrame();
			
			timepassed += GameManager.deltaTime;
			
			if(timepassed > maxShowTime + maxShowTime)
			{
				timepassed = 0f;
				i++;
			}
		}
		show = false;
	}
}
