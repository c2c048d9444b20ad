/*
 * Sets up a line-shot skill with one pipeline holding a DamageLinearThrowToPosition. That action
 * gets a laser effect path and no second path. The skill has a range of 35 and a cooldown of 10,
 * and targeting goes through AnywhereSkillContext with a linear preview and a circle range
 * feedback. Awake, Reset and Start keep the same order as the other skill models: pipeline,
 * fields, _PreProcess, and then description parsing at Start.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;

[System.Serializable]
public class Penetrating_Shot_lvl1 : SkillModel
{
	public Penetrating_Shot_lvl1() : base()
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
		PipelineModel _pipelineModels0 = new PipelineModel(0, (float)0.1);
		DamageLinearThrowToPosition _actionsModels = ScriptableObject.CreateInstance<DamageLinearThrowToPosition>();
		// String.Empty sits where the other throw-and-move action gets its second resource path.
		_actionsModels.Init(0, false, 300, 0, 50, 4, "ScriptEngine/SkillModels/Penetrating_Shot_lvl1/FX_trt_laser", String.Empty);
		_pipelineModels0.actionsModels.Add(_actionsModels);
		pipelineModels.Add(_pipelineModels0);
	}

	public void ResetSkillModel()
	{
		displayName = "Tir penetrant";
		description = "Balle qui transperce tous les ennemis sur une ligne.";
		level = 1;
		activable = true;
		autoCastable = false;
		manuallyCancelable = true;
		maxInstances = 0;
		range = 35;
		AOE = 0;
		cooldown = 10;
		castTime = 0;
		onCastStates = 0;
		preview = (Resources.Load("ScriptEngine/Previews/LinearPreview", typeof(GameObject))) as GameObject;
		rangeFeedback = (Resources.Load("ScriptEngine/RangeFeedback/CircleRangeFeedback", typeof(GameObject))) as GameObject;
		icon = (Resources.Load("ScriptEngine/SkillModels/Penetrating_Shot_lvl1/Penetrating_Shot_lvl1", typeof(Texture2D))) as Texture2D;
		values.Clear();
		// Most skills here use SkillContext, but this one takes its input through
		// AnywhereSkillContext.
		inputContext = new AnywhereSkillContext();
	}

}
