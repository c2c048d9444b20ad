/*
 * Sets up a ranged area skill. Its single pipeline holds one GravityHole action, and a dot preview
 * and a circle range-feedback prefab are loaded from Resources. Awake builds the pipelines, then
 * the skill fields, then calls _PreProcess. Start publishes the public fields to the static
 * TextParser variables and parses description.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;
using System.Reflection;

[Serializable]
public class Black_Hole_lvl1 : SkillModel
{
	public Black_Hole_lvl1(){
	}

	/// <summary>
	/// Reset repeats the Awake build, so fields edited in the editor go back to the values below.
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
		// Clearing first drops the variables left by the previous skill, because
		// TextParser.variables is shared static state.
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

		// The pipeline's second argument, 15, is the same value that is passed first to
		// GravityHole.Init.
		pipelineModel = new Script.PipelineModel(0, 15, false, null);
		var action0 = ScriptableObject.CreateInstance<GravityHole>();
		action0.Init(15, false, 4, "ScriptEngine/Actions/GravityHole/GravityHoleAnimation");
		pipelineModel.actionsModels.Add(action0);

		pipelineModels.Add(pipelineModel);
	}

	public void ResetSkillModel(){
		displayName = "Vortex";
		description = "Aspire les ennemis dans une zone.";
		level = 1;
		activable = true;
		autoCastable = false;
		manuallyCancelable = true;
		maxInstances = 1;
		range = 16;
		AOE = 8;
		cooldown = 30;
		castTime = 0;
		onCastStates = 0;
		// Resources.Load returns null for a missing path, and "as GameObject" also gives null for
		// an asset of the wrong type. A bad path therefore leaves preview null rather than
		// throwing.
		preview = Resources.Load("ScriptEngine/Previews/DotPreview", typeof(GameObject)) as GameObject;
		rangeFeedback = Resources.Load("ScriptEngine/RangeFeedback/CircleRangeFeedback", typeof(GameObject)) as GameObject;
		icon = Resources.Load("ScriptEngine/SkillModels/Black_Hole_lvl1/Black_Hole_lvl1", typeof(Texture2D)) as Texture2D;

		values.Clear();
		inputContext = new SkillContext(); 
	}

}
