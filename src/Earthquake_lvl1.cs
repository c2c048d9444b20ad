/*
 * Defines a skill with two pipelines: a ShakeCamera action, then an AOEChangeStatesAction in a
 * pipeline whose first argument, 1.5, equals the first pipeline's second argument. Awake rebuilds
 * the pipelines, then the fields, then calls _PreProcess. Start fills the static TextParser
 * variables and parses description.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;
using System.Reflection;

[Serializable]
public class Earthquake_lvl1 : SkillModel
{
	public Earthquake_lvl1(){
	}

	/// <summary>
	/// Reset calls Awake, so both pipelines and the fields are rebuilt.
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
		// The shared variable table is cleared and then refilled with each public field's name and
		// value.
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
		pipelineModels.Clear();
		Script.PipelineModel pipelineModel;

		// ShakeCamera.Init receives 1.5 first, which matches this pipeline's second argument.
		pipelineModel = new Script.PipelineModel(0, 1.5f, false, null);
		var action0 = ScriptableObject.CreateInstance<ShakeCamera>();
		action0.Init(1.5f, 15, 0.5f);
		pipelineModel.actionsModels.Add(action0);
		pipelineModels.Add(pipelineModel);

		// The 6 here is the same value that is passed first to AOEChangeStatesAction.Init.
		pipelineModel = new Script.PipelineModel(1.5f, 6, false, null);
		var action1 = ScriptableObject.CreateInstance<AOEChangeStatesAction>();
		action1.Init(6, false, 12, 10000, 8, 0);
		pipelineModel.actionsModels.Add(action1);
		pipelineModels.Add(pipelineModel);

	}

	public void ResetSkillModel(){
		displayName = "Seisme";
		description = "Assome les ennemis sur toute la carte.";
		level = 1;
		activable = true;
		autoCastable = false;
		manuallyCancelable = true;
		maxInstances = 0;
		range = 0;
		AOE = 0;
		cooldown = 170;
		castTime = 0;
		onCastStates = 0;
		icon = Resources.Load("ScriptEngine/SkillModels/Earthquake_lvl1/Earthquake_lvl1", typeof(Texture2D)) as Texture2D;
		instanceAudio = Resources.Load("audio_file/2D/QG/TIR_DE_COMMANDEMENT/EARTHQUAKE", typeof(AudioClip)) as AudioClip;


		// Clearing values empties the input for the quantifier loop in Start.
		values.Clear();
		inputContext = new SkillContext(); 
	}

}
