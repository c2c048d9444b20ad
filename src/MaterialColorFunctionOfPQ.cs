/*
 * Tints the renderer's shared material from the to color, when the reference unit's chosen points
 * quantifier is at zero, toward from when it is at maxValue.
 */
using UnityEngine;
using WelreNo;

[RequireComponent(typeof(Renderer))]
public class MaterialColorFunctionOfPQ : MonoBehaviour {
	public Unit reference;
	
	[CustomSettingAttribute(CustomSetting.PointQuantifier)]
	public int pointsQuantifier;
	
	public string shaderColorName;
	public Color from;
	public Color to;
	
	PointsQuantifier pqRef;
	void Awake()
	{
		foreach(var l in reference.defendHandler.pointsQuantifiers)
		{
			if(l.index == pointsQuantifier)
			{
				pqRef=l;
				// to now holds the difference, so Update adds a share of it to from. For example,
				// value 30 of 120 gives rate 0.75.
				to-=from;
				return;
			}
		}
		// With no matching quantifier, this logs the scene path and destroys the component.
		Debug.LogWarning("Points Quantifier not found.\n"+Utility.SceneTrace(gameObject, " - >"));
		Destroy(this);
	}
	
	void Update()
	{
		float rate=1.0f-(pqRef.value/(float)pqRef.maxValue);
		Color c = from;
		c.a += to.a*rate;
		c.r += to.r*rate;
		c.g += to.g*rate;
		c.b += to.b*rate;
		renderer.sharedMaterial.SetColor(shaderColorName, c);
	}
}
