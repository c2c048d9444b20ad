/*
 * Builds a skill model whose single pipeline holds one ChangeStates action, and fills in its name,
 * timings, icon and input context. Awake rebuilds the pipeline, then the fields, then calls
 * _PreProcess, and Reset runs Awake again so that a reset restores these defaults. At Start the
 * description is run through TextParser, with this object's public fields and its values entries
 * as variables.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;

[System.Serializable]
public class Invisibility_lvl1 : SkillModel
{
	public Invisibility_lvl1() : base()
	{
	}

	private void Reset()
	{
		Awake();
	}

	private void Awake()
	{
		ResetPipelineModels();
		ResetSkillModel();
		_PreProcess();
	}

	private void Start()
	{
		System.Reflection.FieldInfo[] fields = this.GetType().GetFields();
		// The variable table is static and shared, so clearing it first drops names left by
		// whichever skill ran Start earlier.
		TextParser.variables.Clear();
		foreach (System.Reflection.FieldInfo field in fields)
		{
			TextParser.variables.Add(field.Name, field.GetValue(this));
		}
		foreach (ConstPointsQuantifier q in values)
		{
			TextParser.variables.Add(Utility.NormalStringToLowerCamelCase(Singleton<GameManager>.Instance.pointsQuantifierNames[q.index]), (float)q.value);
		}

		description = TextParser.Parse(description);
	}

	public void ResetPipelineModels()
	{
		pipelineModels.Clear();
		PipelineModel _pipelineModels0 = new PipelineModel(0, 8);
		ChangeStates _actionsModels = ScriptableObject.CreateInstance<ChangeStates>();
		_actionsModels.Init(8, 128);
		_pipelineModels0.actionsModels.Add(_actionsModels);
		pipelineModels.Add(_pipelineModels0);
	}

	public void ResetSkillModel()
	{
		displayName = "Invisilite";
		description = "Craig devient invisible.";
		level = 1;
		activable = true;
		autoCastable = false;
		manuallyCancelable = true;
		maxInstances = 0;
		range = 0;
		AOE = 0;
		cooldown = 10;
		castTime = 0;
		onCastStates = 0;
		icon = (Resources.Load("ScriptEngine/SkillModels/Invisibility_lvl1/Invisibility_lvl1", typeof(Texture2D))) as Texture2D;
		values.Clear();
		inputContext = new SkillContext();
	}

}
