/*
 * Slows a NavMeshAgent by a percentage for a set time and restores its saved speed when the time
 * runs out.
 */
using UnityEngine;

public class statutTmp : MonoBehaviour {

	private bool freeze;
	private float statutTime;
	private float elapsedTime;

	private float speedSave;
	// Use this for initialization
	void Start () {

		freeze = false;
		statutTime = 0.0f;
		elapsedTime = 0.0f;
		speedSave = 0.0f;
	
	}
	
	// Update is called once per frame
	void Update () {

		if (freeze) {
				
			elapsedTime += Time.deltaTime;
			if(elapsedTime >=statutTime)
			{
				freeze=false;
				elapsedTime=0.0f;
					this.GetComponent<NavMeshAgent>().speed= speedSave;
			}

		}
	}



	public void freezed(float time ,int powerFreeze)
	{
		// A freeze that arrives while already frozen is ignored, not extended.
		if(!freeze)
		{
			statutTime = time;
			speedSave = this.GetComponent<NavMeshAgent>().speed;

			// powerFreeze is a percentage of the saved speed, so speed 8 and power 25 give 2,
			// leaving 6.
			float ralentiPower = (speedSave/ 100.0f )* powerFreeze;

			this.GetComponent<NavMeshAgent>().speed -= ralentiPower;
			freeze=true;
		}
	}

	public bool isFreeze()
	{
		return freeze;
	}
}
