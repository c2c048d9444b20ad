/*
 * Launches a damaging projectile from the caster's mid-height: the model spawns the animation
 * prefab and attaches a DamageLinearThrowToPositionScript that holds the action and this model.
 * That script reads damage, aoe, speed, the tag mask and the onDestroy prefab from the public
 * fields.
 */
using UnityEngine;
using WelreNo.ScriptEngine;
using WelreNo;

[System.Serializable]
public class DamageLinearThrowToPosition : ActionModel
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
	/// Parameters map in order to duration, hitAlly, damage, aoe, speed and the blocking tag mask,
	/// followed by the Resources paths for the animation and onDestroy prefabs.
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
		Vector3 pos = action.skillInstance.skill.unit.transform.position;
		// Raises the spawn point by half the caster's mesh height. For a mesh 2 units tall
		// standing at y 0, the projectile starts at y 1.
		pos.y = pos.y + action.skillInstance.skill.unit.meshSize.y / 2;
		instance = Instantiate(animation, pos, Quaternion.identity) as GameObject;

		DamageLinearThrowToPositionScript dlt = instance.AddComponent<DamageLinearThrowToPositionScript>();
		dlt.action = action;
		dlt.model = this;
	}

	public override void OnEnd(SkillInstance.Pipeline pipe)
	{
        // Removing the action means the projectile is launched only once per pipeline run.
        pipe.RemoveAction();
	}
}
