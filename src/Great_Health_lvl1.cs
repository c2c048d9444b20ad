/*
 * Defines a skill with activable set to false and a cooldown of zero, whose single pipeline runs
 * one PowerUpPointsQuantifier action. Awake rebuilds the pipeline, then the fields, then calls
 * _PreProcess. Start fills the static TextParser variables and parses description.
 */
using System;
using UnityEngine;
using System.Reflection;
using WelreNo;
using WelreNo.ScriptEngine;

[Serializable]
public class Great_Health_lvl1 : SkillModel
{
	public Great_Health_lvl1(){
	}

	/// <summary>
	/// Reset calls Awake, so editor resets restore this pipeline and these fields.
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
		// The shared variable table is cleared before this skill's public fields are added, so
		// that entries from other skills do not remain.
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

		pipelineModel = new Script.PipelineModel(0, 0f, false, null);
		var action0 = ScriptableObject.CreateInstance<PowerUpPointsQuantifier>();
		action0.Init(0, 0, 50);
		pipelineModel.actionsModels.Add(action0);
		pipelineModels.Add(pipelineModel);
	}

		/// <summary>
		/// When called from Awake, this runs after ResetPipelineModels. It reassigns the fields and
		/// replaces inputContext with a new SkillContext.
		/// </summary>
		public void ResetSkillModel(){
		displayName = "Great Health";
		description = "Up your life, until you die. Is that clear enough?";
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
		// The icon is loaded from an Icons folder, and "as Texture2D" leaves it null if the asset
		// is missing or of the wrong type.
		icon = Resources.Load("Icons/terranVespene", typeof(Texture2D)) as Texture2D;

		values.Clear();
		inputContext = new SkillContext(); 
	}


}
