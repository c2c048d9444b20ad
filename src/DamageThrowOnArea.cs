/*
 * Throws a damaging projectile that hits an area: OnEnter spawns the animation prefab at the
 * caster and attaches DoAOEDamageAtEndMove, which gets the action and this model and so can read
 * damage, aoe, speed, hitAlly and the tag mask.
 */
using UnityEngine;
using WelreNo.ScriptEngine;
using WelreNo;


[System.Serializable]
public class DamageThrowOnArea : ActionModel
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
	/// Arguments are stored in order, and the two strings load prefabs from Resources.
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
		// Spawns at the caster's pivot, with no height offset as DamageLinearThrowToPosition uses.
		instance = Instantiate(animation, action.skillInstance.skill.unit.transform.position,Quaternion.identity) as GameObject;

		DoAOEDamageAtEndMove dmg = instance.AddComponent<DoAOEDamageAtEndMove>();
		dmg.action = action;
		dmg.model = this;
	}

	public override void OnEnd(SkillInstance.Pipeline pipe)
	{
		// The action ends for good after one throw because it is removed rather than reset.
		pipe.RemoveAction();
	}
}
