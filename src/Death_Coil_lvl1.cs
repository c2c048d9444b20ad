/*
 * Defines a targeted skill whose single pipeline holds one HealDamageHeadSeeker action. That
 * action's animation is loaded from an actions path rather than from this skill's folder. Awake
 * rebuilds the pipelines, then the fields, then calls _PreProcess. Start loads the public fields
 * into the static TextParser variables and parses description.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;
using System.Reflection;

[Serializable]
public class Death_Coil_lvl1 : SkillModel
{
	public Death_Coil_lvl1(){
	}

	/// <summary>
	/// Reset calls Awake, so editor resets restore these pipeline and field values.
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
		// The shared variable table is cleared so that only this skill's public fields and
		// quantifier values are present when description is parsed.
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

		// The pipeline and its action both take 0 as their first argument.
		pipelineModel = new Script.PipelineModel(0, 0, false, null);
		var action0 = ScriptableObject.CreateInstance<HealDamageHeadSeeker>();
		action0.Init(0, 64, 50, 128, 100, 3, "ScriptEngine/Actions/HealDamageHeadSeeker/DeathCoilAnimation");
		pipelineModel.actionsModels.Add(action0);
		pipelineModels.Add(pipelineModel);
	}

	public void ResetSkillModel(){
		displayName = "Death Coil";
		description = "A coil of death that can damage an enemy living unit or heal a friendly undead unit. ";
		level = 1;
		activable = true;
		autoCastable = false;
		manuallyCancelable = false;
		maxInstances = 0;
		range = 30;
		AOE = 0;
		cooldown = 10;
		// This is the only nonzero castTime among these skill models.
		castTime = 0.2f;
		onCastStates = 0;
		// The extra parentheses change nothing. The result is still cast with "as" and is null if
		// the asset is missing or of the wrong type.
		preview = (Resources.Load("ScriptEngine/Previews/DotPreview", typeof(GameObject))) as GameObject;
		rangeFeedback = (Resources.Load("ScriptEngine/RangeFeedback/CircleRangeFeedback", typeof(GameObject))) as GameObject;

		// The icon is loaded from an Icons folder instead of this skill's own folder.
		icon = Resources.Load("Icons/deathcoil", typeof(Texture2D)) as Texture2D;

		values.Clear();
		inputContext = new SkillContext(); 
	}
}
