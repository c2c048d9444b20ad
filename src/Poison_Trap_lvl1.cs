/*
 * Describes a trap skill whose single pipeline instantiates the Poison_Trap prefab through one
 * InstantiateGameObject action. It has a range of 10 and a cooldown of 2, with a dot preview and a
 * circle range feedback. Awake builds the pipeline, then the fields, then calls _PreProcess, and
 * Reset reruns Awake. Start fills TextParser.variables and parses the description.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;

[System.Serializable]
public class Poison_Trap_lvl1 : SkillModel
{
	public Poison_Trap_lvl1() : base()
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
		// Clearing before filling matters because every skill's Start writes into the same static
		// table.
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
		InstantiateGameObject _actionsModels = ScriptableObject.CreateInstance<InstantiateGameObject>();
		// This is the only InstantiateGameObject call among these skills whose last argument is
		// true; the others pass false.
		_actionsModels.Init(0, "ScriptEngine/SkillModels/Poison_Trap_lvl1/Poison_Trap", 100, 3, true);
		_pipelineModels0.actionsModels.Add(_actionsModels);
		pipelineModels.Add(_pipelineModels0);
	}

	public void ResetSkillModel()
	{
		displayName = "Piege poison";
		description = "Drops a large AOE trap that when triggered does poison damage (200% weapon damage every second for 15 seconds).";
		level = 1;
		activable = true;
		autoCastable = false;
		manuallyCancelable = true;
		maxInstances = 0;
		range = 10;
		AOE = 0;
		cooldown = 2;
		castTime = 0;
		onCastStates = 0;
		preview = (Resources.Load("ScriptEngine/Previews/DotPreview", typeof(GameObject))) as GameObject;
		rangeFeedback = (Resources.Load("ScriptEngine/RangeFeedback/CircleRangeFeedback", typeof(GameObject))) as GameObject;
		icon = (Resources.Load("ScriptEngine/SkillModels/Poison_Trap_lvl1/Poison_Trap_lvl1", typeof(Texture2D))) as Texture2D;
		values.Clear();
		inputContext = new SkillContext();
	}

}
