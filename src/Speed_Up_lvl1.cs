/*
 * Defines a passive speed skill: activable is false, the cooldown is 0, and its one pipeline holds
 * a ChangeMoveSpeed action given 0 and 15. It shares the display name "Sprint" with Sprint_lvl1,
 * so only the class tells them apart, and it borrows the move order icon. Awake, Reset and Start
 * follow the shared skill-model order.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;

[System.Serializable]
public class Speed_Up_lvl1 : SkillModel
{
	public Speed_Up_lvl1() : base()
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
		ChangeMoveSpeed _actionsModels = ScriptableObject.CreateInstance<ChangeMoveSpeed>();
		// Sprint_lvl1 passes 10 and 120 to the same Init and builds its pipeline with 0 and 10
		// instead of 0 and 0.
		_actionsModels.Init(0, 15);
		_pipelineModels0.actionsModels.Add(_actionsModels);
		pipelineModels.Add(_pipelineModels0);
	}

	public void ResetSkillModel()
	{
		displayName = "Sprint";
		description = "Augmente la vitesse de déplacement";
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
		icon = (Resources.Load("Icons/Orders/move", typeof(Texture2D))) as Texture2D;
		values.Clear();
		inputContext = new SkillContext();
	}

}
