/*
 * Throws a state-changing projectile from the caster: the action model spawns the animation prefab
 * and hands itself and the running action to a ChangeStatesAOEAtEndMove component. That component
 * reads the public fields below to apply the states, so the model only stores settings and starts
 * the throw.
 */
using UnityEngine;
using WelreNo.ScriptEngine;
using WelreNo;


[System.Serializable]
public class ChangeStatesThrowOnArea : ActionModel
{
	public bool hitAlly;
	public float statesDuration;
	public float aoe;
	public float speed;
	public int blockedByAnyTags;
	public int states;
	public GameObject animation;
	public GameObject onDestroy;

	GameObject instance;

	/// <summary>
	/// The short parameter names map to the fields in order. The two strings are Resources paths,
	/// and each one loads as null if nothing is found at that path.
	/// </summary>
	public void Init(float duration, bool h, float d, float aoe, float s, int bbat, int states, string go, string od)
	{
		Init(duration);
		this.hitAlly = h;
		this.statesDuration = d;
		this.aoe = aoe;
		this.speed = s;
		this.blockedByAnyTags = bbat;
		this.states = states;
		this.animation = Resources.Load(go, typeof(GameObject)) as GameObject;
		this.onDestroy = Resources.Load(od, typeof(GameObject)) as GameObject;
	}

	public override void OnEnter(Action action)
	{
		// Spawns at the caster's position with no rotation. Each OnEnter overwrites the instance
		// field, so only the latest throw is kept here.
		instance = Instantiate(animation, action.skillInstance.skill.unit.transform.position,Quaternion.identity) as GameObject;

		ChangeStatesAOEAtEndMove can = instance.AddComponent<ChangeStatesAOEAtEndMove>();
		// The mover gets both the live action and this model, so it can read the settings and the
		// skill context after the throw.
		can.action = action;
		can.model = this;
	}

	public override void OnEnd(SkillInstance.Pipeline pipe)
	{
        // The action is taken out of the pipeline once it ends, so a throw fires once per cast.
        pipe.RemoveAction();
	}

}
