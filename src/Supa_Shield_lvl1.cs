/*
 * Defines a passive shield skill, not activable and with no cooldown. Its one pipeline, built with
 * 0 and 0, holds a PowerUpPointsQuantifier given 0, 1 and 50. It reuses the hold order icon rather
 * than an icon of its own. Awake, Reset and Start follow the shared skill-model order.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;

[System.Serializable]
public class Supa_Shield_lvl1 : SkillModel
{
	public Supa_Shield_lvl1() : base()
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
		PipelineModel _pipelineModels0 = new PipelineModel(0, 0);
		PowerUpPointsQuantifier _actionsModels = ScriptableObject.CreateInstance<PowerUpPointsQuantifier>();
		// Superior_Shielding_lvl1 uses the same action with 100, 1 and 100, inside a pipeline
		// built with 0 and 6.
		_actionsModels.Init(0, 1, 50);
		_pipelineModels0.actionsModels.Add(_actionsModels);
		pipelineModels.Add(_pipelineModels0);
	}

	public void ResetSkillModel()
	{
		displayName = "Supa Shield";
		description = "A greater shield, for a greater life.";
		level = 1;
		activable = false;
		autoCastable = false;
		manuallyCancelable = false;
		maxInstances = 0;
		range = 0;
		AOE = 0;
		cooldown = 0;
		castTime = 0;
		onCastStates = 0;
		icon = (Resources.Load("Icons/Orders/hold", typeof(Texture2D))) as Texture2D;
		values.Clear();
		inputContext = new SkillContext();
	}

}
