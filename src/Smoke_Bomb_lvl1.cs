/*
 * Creates a smoke skill whose one pipeline first instantiates the SmokeBomb prefab and then runs
 * an AOEDamage action, in that order in actionsModels. It has an AOE of 16, no range and a
 * cooldown of 10, and it uses SkillContext with no preview. Awake, Reset and Start follow the
 * shared skill-model order.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;

[System.Serializable]
public class Smoke_Bomb_lvl1 : SkillModel
{
	public Smoke_Bomb_lvl1() : base()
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
		// _PreProcess runs last, after both the pipeline and the fields are in place.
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
		PipelineModel _pipelineModels0 = new PipelineModel(0, 10);
		InstantiateGameObject _actionsModels = ScriptableObject.CreateInstance<InstantiateGameObject>();
		_actionsModels.Init(0, "ScriptEngine/SkillModels/Smoke_Bomb_lvl1/SmokeBomb", 10, 0, false);
		_pipelineModels0.actionsModels.Add(_actionsModels);
		AOEDamage _actionsModels1 = ScriptableObject.CreateInstance<AOEDamage>();
		// 1/4F is 0.25 and 50/0.8F is about 62.5; both are float constant expressions, whereas 1/4
		// without the F would be integer division giving 0.
		_actionsModels1.Init(1/4F, false, 12, 10, 50/0.8F, 2);
		_pipelineModels0.actionsModels.Add(_actionsModels1);
		pipelineModels.Add(_pipelineModels0);
	}

	public void ResetSkillModel()
	{
		displayName = "Bombe fumigene";
		description = "Nuage fumigene dans lequel Craig devient invisible et ou les ennemis prennent des degats.";
		level = 1;
		activable = true;
		autoCastable = false;
		manuallyCancelable = true;
		maxInstances = 0;
		range = 0;
		AOE = 16;
		cooldown = 10;
		castTime = 0;
		onCastStates = 0;
		icon = (Resources.Load("ScriptEngine/SkillModels/Smoke_Bomb_lvl1/Smoke_Bomb_lvl1", typeof(Texture2D))) as Texture2D;
		values.Clear();
		inputContext = new SkillContext();
	}

}
