/*
 * Scales the range indicator to twice the skill range on x and z and keeps it centred on the
 * casting unit.
 */
using UnityEngine;

public class CircleRangeFeedback : WelreNo.ScriptEngine.RangeFeedback {
	
	void Start(){

		//Change the Shape
		float garanty = (float)skill.range * 2;

		Vector3 s = new Vector3(garanty, 1, garanty);
		gameObject.transform.localScale = s;
	}

	void Update(){
		gameObject.transform.position = skill.unit.transform.position;
	}
}
