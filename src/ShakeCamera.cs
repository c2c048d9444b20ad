/*
 * Shakes the main camera up and down for the action's duration and puts back the total offset on
 * leave. OnEnter clears the running state, OnUpdate adds a sine step each tick, and OnLeave
 * subtracts the sum.
 */
using UnityEngine;
using WelreNo;
using WelreNo.ScriptEngine;

[System.Serializable]
public class ShakeCamera : ActionModel
{
	public float shakeForce;
	public float amplitude;
	/// <summary>
	/// Running sum of every offset added to the camera, used by OnLeave to undo them.
	/// </summary>
	float deltaY = 0f;
	float timepassed = 0f;
	
	
	public void Init(float duration, float f, float a)
	{
		Init(duration);
		shakeForce = f;
		amplitude = a;
	}
	
	public override void OnEnter(Action action)
	{
		// The state lives on the model, so it is cleared on every entry to start each shake from
		// zero.
		deltaY = 0;
		timepassed = 0;		
	}
	
	public override float OnUpdate(Action action, float timelapsed)
	{
		timepassed += timelapsed;

		Vector3 cameraPos = Camera.main.transform.position;
		
		// Each tick adds another offset on top of the last. With shakeForce 20, amplitude 0.1 and
		// 0.05 s passed, sin(1) * 0.1 ≈ 0.084 is added.
		float dist = Mathf.Sin(timepassed * shakeForce) * amplitude;
		deltaY += dist;
		cameraPos.y += dist;

		Camera.main.transform.position = cameraPos;

		return 0;
	}
	
	public override void OnLeave(Action action)
	{		
		Vector3 cameraPos = Camera.main.transform.position;
		// Subtracting the sum returns the camera to its height, unless something else moved it
		// during the shake.
		cameraPos.y -= deltaY;
		Camera.main.transform.position = cameraPos;
	}
	
	public override void OnEnd(SkillInstance.Pipeline pipe)
	{
        pipe.ResetAction();
	}

}
