/*
 * Plays the action's clip through the shared AudioPool, either at the caster, attached to the
 * caster, attached to the target, or for the order position. Position is an int compared against
 * the enum, and any other value plays nothing.
 */
using UnityEngine;
using WelreNo;
using WelreNo.ScriptEngine;


[System.Serializable]
public class PlayAudio : ActionModel
{
	public enum Position
	{
		MyPosition, FollowMe, FollowTarget, OrderPosition
	}
	
	public AudioClip clip;
	public int audioModel;
	public int position;

	public void Init(float duration, string a, int am, int p)
	{
		Init(duration);
		// The clip is loaded from Resources when Init runs, not when the sound is played.
		clip = Resources.Load(a, typeof(AudioClip)) as AudioClip;
		audioModel = am;
		position = p;
	}
	
	public override void OnEnter(Action action)
	{
		if (position == (int)Position.MyPosition)
		{
			// Passes a position, a fixed point at the caster at the time of the call.
			Singleton<AudioPool>.Instance.Play(action.skillInstance.skill.unit.gameObject.transform.position, clip, audioModel);
		}
		else if (position == (int)Position.FollowMe)
		{
			// Passes the caster's transform instead of a position.
			Singleton<AudioPool>.Instance.Play(action.skillInstance.skill.unit.gameObject.transform, clip, audioModel);
		}
		else if (position == (int)Position.FollowTarget)
		{
			// With no target the action stays silent and the pipeline goes on as usual.
			if (action.skillInstance.target == null)
			{
				return;
			}
			Singleton<AudioPool>.Instance.Play(action.skillInstance.target.gameObject.transform, clip, audioModel);
		}
		else if (position == (int)Position.OrderPosition)
		{
			// Passes the caster's position here as well, the same call the MyPosition case makes.
			Singleton<AudioPool>.Instance.Play(action.skillInstance.skill.unit.gameObject.transform.position, clip, audioModel);
		}
	}
	
	public override void OnEnd(SkillInstance.Pipeline pipe)
	{
		// Removed after one run, so the clip plays once per pipeline run.
		pipe.RemoveAction();
	}
}
