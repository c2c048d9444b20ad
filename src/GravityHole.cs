/*
 * Creates an attraction zone at the skill's target point: spawns the animation prefab, gives it a
 * sphere collider as wide as the skill's AOE and adds AttractByCollider, which holds the action
 * and this model. The zone is destroyed when the action is left.
 */
using UnityEngine;
using WelreNo.ScriptEngine;
using WelreNo;

[System.Serializable]
public class GravityHole : ActionModel {
	public bool hitAlly;
	public int blockedByAnyTags;
	public GameObject animation;

	/// <summary>
	/// Links OnEnter to OnLeave, so the same object is destroyed when the action is left.
	/// </summary>
	GameObject instance;

	public void Init(float duration, bool ha, int bbat, string go)
	{
		Init (duration);
		this.hitAlly = ha;
		this.blockedByAnyTags = bbat;
		this.animation = Resources.Load (go, typeof(GameObject)) as GameObject;
	}

	public override void OnEnter (Action action)
	{
		instance = Instantiate (animation, action.skillInstance.position, Quaternion.identity) as GameObject;

		//create a sphere collider
		SphereCollider sphere = instance.AddComponent <SphereCollider>();
		// The collider radius is set in the prefab's local space, so scaling on the spawned object
		// changes its real size.
		sphere.radius = action.skillInstance.skill.AOE;

		//attract un object
		AttractByCollider script = instance.AddComponent <AttractByCollider>();
		script.action = action;
		script.model = this;
	}
	
	public override void OnLeave(Action action)
	{
	// Destroys the whole spawned object, and with it the collider and the attract component.
	DestroyObject (instance);
	}

	public override void OnEnd (SkillInstance.Pipeline pipe)
	{
		pipe.RemoveAction ();
	}
}
