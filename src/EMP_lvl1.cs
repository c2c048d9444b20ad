/*
 * Defines an area skill whose single pipeline runs AOEChangePointQuantifier with a last argument
 * of -10000 and then spawns an effect prefab. Awake rebuilds the pipelines, then the fields, then
 * calls _PreProcess. Start publishes the public fields and quantifier values to the static
 * TextParser variables and parses description.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;
using System.Reflection;

[Serializable]
public class EMP_lvl1 : SkillModel
{
	public EMP_lvl1(){
	}

	/// <summary>
	/// Reset runs Awake again, so any edited fields return to the values set in ResetSkillModel.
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
		// TextParser.variables is shared static state. It is cleared before this skill's public
		// field names and values are added.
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
		// Clearing first prevents duplicate pipelines when Awake runs more than once.
		pipelineModels.Clear();
		Script.PipelineModel pipelineModel;

		pipelineModel = new Script.PipelineModel(0, 0.1f, false, null);
		var action0 = ScriptableObject.CreateInstance<AOEChangePointQuantifier>();
		// Both actions in this pipeline get 0 as their first argument.
		action0.Init(0, false, 4, 1, -10000);
		pipelineModel.actionsModels.Add(action0);
		
		var action1 = ScriptableObject.CreateInstance<InstantiateGameObject>();
		action1.Init(0, "ScriptEngine/SkillModels/EMP_lvl1/FX_rcn_emp", 0, 3, false);
		pipelineModel.actionsModels.Add(action1);
		
		pipelineModels.Add(pipelineModel);
	}

	public void ResetSkillModel(){
		displayName = "IEM";
		description = "DÃ©charge le bouclier des ennemis.";
		level = 1;
		activable = true;
		autoCastable = false;
		manuallyCancelable = true;
		maxInstances = 0;
		range = 20;
		AOE = 6;
		cooldown = 10;
		castTime = 0;
		onCastStates = 0;
		preview = Resources.Load("ScriptEngine/Previews/DotPreview", typeof(GameObject)) as GameObject;
		rangeFeedback = Resources.Load("ScriptEngine/RangeFeedback/CircleRangeFeedback", typeof(GameObject)) as GameObject;
		icon = Resources.Load("ScriptEngine/SkillModels/EMP_lvl1/EMP_lvl1", typeof(Texture2D)) as Texture2D;

		// After this Clear, values is empty, so the quantifier loop in Start adds nothing unless
		// values is filled later.
		values.Clear();
		inputContext = new SkillContext(); 
	}

}
