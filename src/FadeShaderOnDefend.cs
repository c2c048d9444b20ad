/*
 * Each time the unit defends, this sets a material's _Color to the chosen color and fades it back
 * to its starting color over time seconds, advancing by GameManager.deltaTime once per frame.
 */
using UnityEngine;
using System.Collections;
using WelreNo;

[RequireComponent(typeof(Unit))]
public class FadeShaderOnDefend : MonoBehaviour {
	public Material material;
	public float time;
	public Color color;

	private Color initialColor;
	private Color diff;
	
	void Start()
	{
		GetComponent<Unit>().hooks.onDefendDelegate += OnDefend;
		initialColor = material.GetColor("_Color");
		diff = color - initialColor;
	}
	
	void OnDefend(Unit u)
	{
		// Stopping the running fade first means a new hit mid-fade restarts it from the full
		// color.
		StopCoroutine("Fade");
		StartCoroutine("Fade");
	}
	
	IEnumerator Fade()
	{
		float timepassed = 0;
		
		while(timepassed < time) {
			// The rate falls from 1 to 0. With time 0.5 and timepassed 0.25, the color is halfway
			// between initial and target.
			float rate = 1 - timepassed / time;
			Color c = initialColor;
			c.a += diff.a * rate;
			c.r += diff.r * rate;
			c.g += diff.g * rate;
			c.b += diff.b * rate;
			material.SetColor("_Color", c);
			yield return new WaitForEndOfFrame();
			timepassed += GameManager.deltaTime;
		}
		material.SetColor("_Color", initialColor);
	}
}
