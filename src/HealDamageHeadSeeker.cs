/*
 * Launches a seeking projectile from the caster: OnEnter spawns the animation prefab, caches the
 * skill's GameManager in gm and attaches a HeadSeeker that holds the action and this model.
 * HeadSeeker can then use the heal and damage values together with their required-tag masks, and
 * the speed.
 */
using UnityEngine;
using WelreNo.ScriptEngine;
using WelreNo;

[System.Serializable]
public class HealDamageHeadSeeker : ActionModel
{
	[CustomSettingFlags(CustomSetting.Tag)]
	public int healAllRequiredTags;
	[Range(-10000, 10000)]
	public float heal;

	[CustomSettingFlags(CustomSetting.Tag)]
	public int damageAllRequiredTags;
	[Range(Constants.minDamage, Constants.maxDamage)]
	public float damage;

	[Range(0,1000)]
	public float speed;

	public GameObject animation;
	public GameManager gm;
	
	/// <summary>
	/// In order, the arguments set duration, the heal tag mask, heal, the damage tag mask, damage
	/// and speed; the string is the Resources path of the prefab.
	/// </summary>
	public void Init(float duration, int ht, float h, int da, float d, float s, string go)
	{
		Init(duration);
		healAllRequiredTags = ht;
		heal = h;
		damageAllRequiredTags = da;
		damage = d;
		speed = s;
		animation = Resources.Load(go, typeof(GameObject)) as GameObject;
	}
	
	
	public override void OnEnter(Action action)
	{
		GameObject instance = Instantiate(animation) as GameObject;
		// gm is written on each entry from the casting skill, so it belongs to the most recent
		// cast.
		gm = action.skillInstance.skill.gameManager;
		// The prefab is instantiated at its own position and then moved to the caster.
		instance.transform.position = action.skillInstance.skill.unit.transform.position;
		HeadSeeker script = instance.AddComponent<HeadSeeker>();
		script.action = action;
		script.model = this;
	}
	
	public override void OnEnd(SkillInstance.Pipeline pipe)
	{
        pipe.RemoveAction();
	}

}
