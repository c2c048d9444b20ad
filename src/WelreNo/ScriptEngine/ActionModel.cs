/*
 * Abstract asset base for a script action. Subclasses override the enter, update and leave
 * callbacks and must implement OnEnd, while each runtime Action copies its duration from this
 * model.
 */
using UnityEngine;

namespace WelreNo.ScriptEngine
{
	[System.Serializable]
	public abstract class ActionModel : ScriptableObject
	{
		public float duration;

		protected void Init(float d)
		{
			duration = d;
		}

		public override string ToString ()
		{
			return this.GetType().Name;
		}

		/// <summary>
		/// Show inspector for off game actions.
		/// </summary>
		public virtual void OnInspector()
		{

		}

		/// <summary>
		/// Action.Update discards this return value and tracks the remaining time itself.
		/// </summary>
		public virtual float OnUpdate(Action action, float timelapsed)
		{
			return 0;
		}

		public virtual void OnEnter(Action action)
		{
		}

		public virtual void OnLeave(Action action)
		{

		}

		public abstract void OnEnd (SkillInstance.Pipeline pipe);
	}
}
