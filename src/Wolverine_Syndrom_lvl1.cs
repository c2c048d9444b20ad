/*
 * Defines a passive regeneration skill: not activable, no cooldown, and one pipeline holding a
 * PowerUpRegenPointsQuantifier given 0, 1 and 50. It reuses the rallypoint order icon. Awake,
 * Reset and Start follow the shared skill-model order.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;

[System.Serializable]
public class Wolverine_Syndrom_lvl1 : SkillModel
{
	public Wolverine_Syndrom_lvl1() : base()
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
		// Clearing the shared static table removes names from skills that ran Start earlier before
		// this one's names are added.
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
		// The pipeline and the regen action both use 0, so the passive lasts, as the other passives do.
		PipelineModel _pipelineModels0 = new PipelineModel(0, 0);
		PowerUpRegenPointsQuantifier _actionsModels = ScriptableObject.CreateInstance<PowerUpRegenPointsQuantifier>();
		// These are the same three arguments Supa_Shield_lvl1 passes to PowerUpPointsQuantifier;
		// only the action type differs.
		_actionsModels.Init(0, 1, 50);
		_pipelineModels0.actionsModels.Add(_actionsModels);
		pipelineModels.Add(_pipelineModels0);
	}

	public void ResetSkillModel()
	{
		displayName = "Wolverine Syndrom";
		description = "You can not die anymore, you regen like Wolverine!";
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
		icon = (Resources.Load("Icons/Orders/rallypoint", typeof(Texture2D))) as Texture2D;
		values.Clear();
		inputContext = new SkillContext();
	}

}
