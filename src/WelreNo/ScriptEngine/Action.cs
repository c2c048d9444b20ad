using UnityEngine;

namespace WelreNo.ScriptEngine
{
	[System.Serializable]
	public class Action 
	{
		/// <summary>
		/// Init copies the model duration, so each Action counts down on its own.
		/// </summary>
		public Action(ActionModel _model, SkillInstance _skillInstance)
		{
			this.model = _model;
			this.skillInstance = _skillInstance;

			Init();
		}


		public ActionModel model{get; private set;}

		public SkillInstance skillInstance{get; private set;}

		/// <summary>
		/// duration remaining of the action
		/// </summary>
		public float durationRemaining{get; private set;}

		/// <summary>
		/// Init action object.
		/// </summary>
		public void Init()
		{
			durationRemaining = model.duration;
		}

		/// <summary>
		/// Handler that triggers when pipeline enters action step.
		/// </summary>
		public void OnEnter()
		{
			model.OnEnter(this);
		}
		/// <summary>
		/// Handler that triggers when pipeline is leaves action step
		/// </summary>
		public void OnLeave()
		{
			model.OnLeave(this);
		}
		/// <summary>
		/// Updating the specified timelapsed.
		/// </summary>
		public float Update(float timelapsed)
		{
			
			// The model sees the action before durationRemaining is reduced; the model's return
			// value is not used.
			model.OnUpdate(this, timelapsed);
			durationRemaining -= timelapsed;
			if (durationRemaining <= 0)
			{
				return -durationRemaining;
			}
			else
				return 0;
		}

		/// <summary>
		/// Raises the end event.
		/// </summary>
		/// <param name="pipe">Pipe.</param>
		public void OnEnd(SkillInstance.Pipeline pipe)
		{
			model.OnEnd(pipe);
		}

		public object[] data;
	}
}
