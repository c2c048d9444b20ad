/*
 * Drops meteors at random points around the skill's target position. Each entry into the action
 * spawns one meteor with a DoDamageByCollider that uses this model's damage and ally settings.
 * OnEnd resets the action instead of removing it, so meteors keep falling for as long as the
 * pipeline runs.
 */
using UnityEngine;
using WelreNo.ScriptEngine;
using WelreNo;

[System.Serializable]
public class DropMeteorStorm : ActionModel
{

	[Range(0, 10000)]
	public float radius;
	[Range(Constants.minDamage, Constants.maxDamage)]
	public float damage;
	public bool hurtAlly;
	
	public GameObject meteor;
	
	public void Init(float duration,float a, float d, bool h, string go)
	{
		Init(duration);
		radius = a;
		damage = d;
		hurtAlly = h;
		meteor = Resources.Load(go, typeof(GameObject)) as GameObject;
	}

	public override void OnEnter(Action action)
	{
		// instanciation d'un meteor
		Vector3 position = GetRandomPositionWithinCircle (action.skillInstance.skill.model.AOE);
		Vector3 newPosition = action.skillInstance.position + position;

		// Spawns 30 units above the target point so the meteor falls onto it.
		newPosition.y += 30;

		GameObject instance = Instantiate (meteor, newPosition, Quaternion.identity) as GameObject;
		DoDamageByCollider script = instance.AddComponent<DoDamageByCollider> ();
		script.action = action;
		script.model = this;
	}
	
	public override void OnEnd(SkillInstance.Pipeline pipe)
	{
        // The action is reset, not removed, so it runs again and drops the next meteor.
        pipe.ResetAction();
	}
	
	/// <summary>
	/// Picks a random angle and a distance up to half the AOE. For AOE 10, a value of 0.5 gives u =
	/// 2.5, so the point is 2.5 units from the centre. Because the distance is linear in the random
	/// value, the points bunch toward the centre.
	/// </summary>
	Vector3 GetRandomPositionWithinCircle(float aoe) {
		float theta = Random.value * Mathf.PI * 2;
		float u = Random.value * aoe * 0.5f; 
		
		float x = Mathf.Cos(theta) * u;
		float z = Mathf.Sin(theta) * u;
		return new Vector3(x, 0, z);
	}
	
}
