/*
 * Spawns the animation prefab at the caster and attaches a DamageUpDownMove component, handing it
 * the running action and this model. That component then uses the damage, area, speed, ally and
 * tag settings stored here. The action is removed from the pipeline when it ends.
 */
using UnityEngine;
using WelreNo.ScriptEngine;
using WelreNo;


[System.Serializable]
public class DamageUpDownMoveAction : ActionModel
{
	public bool hitAlly;
	public float damage;
	public float aoe;
	public float speed;
	public int blockedByAnyTags;
	public GameObject animation;
	public GameObject onDestroy;

	GameObject instance;
	
	/// <summary>
	/// Arguments map in order to duration, hitAlly, damage, aoe, speed and the blocking tag mask.
	/// The strings are Resources paths for the moving prefab and the prefab used on destroy.
	/// </summary>
	public void Init(float duration, bool h, float d, float aoe, float s, int bbat, string go, string od)
	{
		Init(duration);
		this.hitAlly = h;
		this.damage = d;
		this.aoe = aoe;
		this.speed = s;
		this.blockedByAnyTags = bbat;
		this.animation = Resources.Load(go, typeof(GameObject)) as GameObject;
		this.onDestroy = Resources.Load(od, typeof(GameObject)) as GameObject;
	}

	public override void OnEnter(Action action)
	{
		// Spawns at the caster's position, so the move starts from the caster.
		instance = Instantiate(animation, action.skillInstance.skill.unit.transform.position, Quaternion.identity) as GameObject;

		DamageUpDownMove can = instance.AddComponent<DamageUpDownMove>();
		can.action = action;
		can.model = this;
	}

	public override void OnEnd(SkillInstance.Pipeline pipe)
	{
		pipe.RemoveAction();
	}
}
