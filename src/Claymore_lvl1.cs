/*
 * Defines a skill with one pipeline that instantiates a grenade prefab from Resources. It sets
 * range 6 and AOE 4 and loads a dot preview with circular range feedback. Awake rebuilds the
 * pipelines and then the fields before _PreProcess, and Start fills the static TextParser
 * variables and parses description.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;
using System.Reflection;

[Serializable]
public class Claymore_lvl1 : SkillModel
{
	public Claymore_lvl1(){
	}

	/// <summary>
	/// Reset runs the same rebuild as Awake.
	/// </summary>
	private void Reset() {
		Awake();
	}
	
	private void Awake() {
		ResetPipelineModels();
		ResetSkillModel();

		_PreProcess();
	}

	private void Start() {
		// Each public field's name and value becomes a parser variable, after the shared table is
		// cleared.
		FieldInfo[] fields = this.GetType().GetFields();
		TextParser.variables.Clear();
		foreach (FieldInfo field in fields){
			TextParser.variables.Add(field.Name, field.GetValue(this));
		}

		foreach (var item in values)
		{
			TextParser.variables.Add(Utility.NormalStringToLowerCamelCase(GameManager.Instance.pointsQuantifierNames[item.index]), (float)item.value);
		}

		description = TextParser.Parse(description);
	}

	public void ResetPipelineModels(){
		// Clearing first keeps repeated Awake or Reset calls from adding the pipeline twice.
		pipelineModels.Clear();
		Script.PipelineModel pipelineModel;

		pipelineModel = new Script.PipelineModel(0, 3, false, null);
		var action0 = ScriptableObject.CreateInstance<InstantiateGameObject>();
		// The first argument, 3, is the same value as the pipeline's second argument.
		action0.Init(3, "ScriptEngine/SkillModels/Claymore_lvl1/grenade", 3, 3, true);
		pipelineModel.actionsModels.Add(action0);
		
		pipelineModels.Add(pipelineModel);
	}

	public void ResetSkillModel(){
		displayName = "Claymore";
		description = "Explose au contact d'un ennemi.";
		level = 1;
		activable = true;
		autoCastable = false;
		manuallyCancelable = true;
		maxInstances = 0;
		range = 6;
		AOE = 4;
		cooldown = 10;
		castTime = 0;
		onCastStates = 0;
		preview = Resources.Load("ScriptEngine/Previews/DotPreview", typeof(GameObject)) as GameObject;
		rangeFeedback = Resources.Load("ScriptEngine/RangeFeedback/CircleRangeFeedback", typeof(GameObject)) as GameObject;
		icon = Resources.Load("ScriptEngine/SkillModels/Claymore_lvl1/Claymore_lvl1", typeof(Texture2D)) as Texture2D;

		// Emptying values limits the quantifier loop in Start to entries added later.
		values.Clear();
		inputContext = new SkillContext(); 
	}

}
