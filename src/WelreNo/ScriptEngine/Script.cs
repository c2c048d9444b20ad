using UnityEngine;
using System.Collections.Generic;


namespace WelreNo.ScriptEngine
{
	public abstract class Script : MonoBehaviour 
	{

		[System.Serializable]
		public class PipelineModel
		{
			public List<ActionModel> actionsModels;
			[Range(0, Constants.maxWaitTime)]
			public float waitTime;
			[Range(0, Constants.maxDuration)]
			public float duration;

			public int actionModelIndex;

			// Some skill models pass two more arguments, always false and null; they set nothing.
			public PipelineModel(float _waitTime, float _duration, bool _unused = false, object _unusedData = null)
			{
				actionsModels = new List<ActionModel>();
				waitTime = _waitTime;
				duration = _duration;
			}
		}

		public List<PipelineModel> pipelineModels;

		public Script()
		{
			pipelineModels = new List<PipelineModel>();
		}
		/// <summary>
		/// Returns the duration of the script
		/// </summary>
		public float duration
		{
			get;
			private set;
		}
		/// <summary>
		/// Preprocesses the duration of the script
		/// </summary>
		protected void _PreProcess()
		{
			// Script duration is the latest wait plus duration over all pipelines: waits 1 and 2
			// with durations 3 and 1 give 4.
			duration = 0f;
			foreach (var pipelineModel in pipelineModels)
			{
				// A pipeline with zero duration makes the whole script duration 0 and stops the
				// scan.
				if (pipelineModel.duration == 0)
				{
					duration = 0f;
					break;
				} 
				else
				{
					duration = Mathf.Max(duration, pipelineModel.waitTime + pipelineModel.duration);
				}
			}
		}
	}
}
