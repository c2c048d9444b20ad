/*
 * Spawns a prefab for a skill action and places it by the position mode: at the caster, parented
 * to the caster, parented to the target, or at the skill's order position. It can optionally
 * attach an AttackTracker filled with the caster, its first attack handler, the target and the
 * cast position. It can also schedule the object's destruction.
 */
using UnityEngine;
using WelreNo;
using WelreNo.ScriptEngine;

[System.Serializable]
public class InstantiateGameObject : ActionModel
{	
	public enum Position
    {
		MyPosition, FollowMe, FollowTarget, OrderPosition
    }
	
	public GameObject animation;
	public float timeBeforeEnd;
	/// <summary>
	/// Stored as an int and compared against the Position enum. A value outside 0 to 3 leaves the
	/// object where Instantiate put it, at the prefab's own position.
	/// </summary>
	public int position;
    public bool addTracker;
	
	public void Init(float duration, string a, float tbe, int p, bool ah)
	{
		Init(duration);
		animation = Resources.Load(a, typeof(GameObject)) as GameObject;
		timeBeforeEnd = tbe;
		position = p;
        addTracker = ah;
	}
	
	public override void OnEnter(Action action)
	{
		// Instantiated with no position, so each mode below sets its place afterwards.
		GameObject instance = Instantiate (animation) as GameObject;
	
		if(position == (int)Position.MyPosition)
		{
			instance.transform.position = action.skillInstance.skill.unit.transform.position;
		}
		else if(position == (int)Position.FollowMe)
		{
			instance.transform.position = action.skillInstance.skill.unit.transform.position;
			// Being parented to the caster, it moves with the caster and is destroyed along with
			// it.
			instance.transform.parent = action.skillInstance.skill.unit.transform;
		}
		else if(position == (int)Position.FollowTarget)
		{
            if (action.skillInstance.target == null)
            {
                // With no target to follow, the instance already made goes at once.
                Destroy(instance);
                // Returning here also skips the tracker and the timed destroy.
                return;
            }

			instance.transform.position = action.skillInstance.target.transform.position;
			instance.transform.parent = action.skillInstance.target.transform;

		}
		else if(position == (int)Position.OrderPosition)
		{
            // Uses the skill's position, whereas the tracker below gets the skill instance's
            // position.
            instance.transform.position = action.skillInstance.skill.position;

		}

        if(addTracker)
        {
            // An AttackTracker already on the prefab is reused, and one is only added when none is
            // found.
            AttackTracker at = instance.GetComponent<AttackTracker>();
            if(at == null)
            {
                at = instance.AddComponent<AttackTracker>();
            }
            at.unit = action.skillInstance.skill.unit;
            // Needs the caster to have at least one attack handler, because index 0 is read
            // without a check.
            at.ah = action.skillInstance.skill.unit.attackHandlers[0];
            at.target = action.skillInstance.target;
            at.position = action.skillInstance.position;
        }



		// With zero or less, the object is never destroyed here and stays until something else
		// removes it.
		if(timeBeforeEnd > 0)
		{
			Destroy(instance, timeBeforeEnd);
		}
	}

	public override void OnEnd (SkillInstance.Pipeline pipe)
	{
		// Removed after one run, so each pipeline run spawns a single object.
		pipe.RemoveAction ();
	}
}
