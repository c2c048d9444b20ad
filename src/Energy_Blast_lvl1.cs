/*
 * Defines a skill with two pipelines. One runs a physical AOEDamage and then an AOERepel, and the
 * other spawns an energy-blast effect with TargetTypes.NotSet. Awake builds the pipelines, then
 * the fields, then calls _PreProcess. Start loads the public fields and quantifier values into the
 * static TextParser variables and parses description.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Reflection;
using WelreNo;
using WelreNo.ScriptEngine;

[Serializable]
public class Energy_Blast_lvl1 : SkillModel
{
	public Energy_Blast_lvl1(){
	}

	/// <summary>
	/// Reset repeats the Awake build, so both pipelines and all fields are restored.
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
		// The static variable table is cleared so that names from a previously started skill are
		// not kept. Each public field is then added by name.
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
		// Clearing first stops repeated Awake or Reset calls from stacking extra pipelines.
		pipelineModels.Clear();
		Script.PipelineModel pipelineModel;

		pipelineModel = new Script.PipelineModel(0, 0.5f, false, null);
		var action0 = ScriptableObject.CreateInstance<AOEDamage>();
		// This is physical AOEDamage with a first argument of 0, so the repel follows it inside the pipeline's 0.5.
		action0.Init(0, false, 0, 4, 15, (int)GameManager.DamageTypes.Physical);
		pipelineModel.actionsModels.Add(action0);
		
		var action1 = ScriptableObject.CreateInstance<AOERepel>();
		// AOERepel's first argument, 0.5, equals this pipeline's second argument.
		action1.Init(0.5f, 12, false, 4, 4);
		pipelineModel.actionsModels.Add(action1);
		
		pipelineModels.Add(pipelineModel);

		// The second pipeline takes 0 for both leading arguments, and its single action also
		// starts with 0.
		pipelineModel = new Script.PipelineModel(0, 0, false, null);
		var action2 = ScriptableObject.CreateInstance<InstantiateGameObject>();
		action2.Init(0, "ScriptEngine/SkillModels/Energy_Blast_lvl1/FX_tech_energy_blast", 0.5f, (int)GameManager.TargetTypes.NotSet, false);
		pipelineModel.actionsModels.Add(action2);
		pipelineModels.Add(pipelineModel);
	}

	public void ResetSkillModel(){
		displayName = "Energy Blast";
		description = "A large energy blast from the character that pushes back enemies 6UU and does 150% weapon damage)";
		level = 1;
		activable = true;
		autoCastable = false;
		manuallyCancelable = true;
		maxInstances = 0;
		range = 0;
		AOE = 4;
		cooldown = 10;
		castTime = 0;
		onCastStates = 0;
		icon = Resources.Load("ScriptEngine/SkillModels/Energy_Blast_lvl1/Energy_Blast_lvl1", typeof(Texture2D)) as Texture2D;

		// Clearing values here leaves the quantifier loop in Start with nothing to add unless
		// values is filled later.
		values.Clear();
		inputContext = new SkillContext(); 
	}

}
