/*
 * Defines a skill whose only pipeline instantiates the Blast_Trap prefab from Resources, with
 * range 10, a dot preview and circular range feedback. Awake resets the pipelines, then the
 * fields, then runs _PreProcess. Start fills the static TextParser variables and parses
 * description.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;
using System.Reflection;

[Serializable]
public class Blast_Trap_lvl1 : SkillModel
{
	public Blast_Trap_lvl1(){
	}

	/// <summary>
	/// Reset calls Awake, so resetting in the editor rebuilds both the pipelines and the fields.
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
		// The public fields are read by reflection. The shared variable table is cleared first so
		// that entries from another skill do not remain.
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
		// Clearing first stops repeated calls from Awake or Reset from piling up duplicate
		// pipelines.
		pipelineModels.Clear();
		Script.PipelineModel pipelineModel;

		pipelineModel = new Script.PipelineModel(0, 0, false, null);
		var action0 = ScriptableObject.CreateInstance<InstantiateGameObject>();
		action0.Init(0, "ScriptEngine/SkillModels/Blast_Trap_lvl1/Blast_Trap", 100, 3, true);
		pipelineModel.actionsModels.Add(action0);
		pipelineModels.Add(pipelineModel);
	}

	/// <summary>
	/// When called from Awake, this runs after ResetPipelineModels. It reassigns the skill's fields
	/// and replaces inputContext with a new SkillContext.
	/// </summary>
	public void ResetSkillModel(){
		displayName = "Piege BLAST";
		description = "Drops a large trap that when trigger does massive damage AOE damage (500% weapon damage).";
		level = 1;
		activable = true;
		autoCastable = false;
		manuallyCancelable = true;
		maxInstances = 0;
		range = 10;
		AOE = 0;
		cooldown = 10;
		castTime = 0;
		onCastStates = 0;
		preview = Resources.Load("ScriptEngine/Previews/DotPreview", typeof(GameObject)) as GameObject;
		rangeFeedback = Resources.Load("ScriptEngine/RangeFeedback/CircleRangeFeedback", typeof(GameObject)) as GameObject;
		icon = Resources.Load("ScriptEngine/SkillModels/Blast_Trap_lvl1/Blast_Trap_lvl1", typeof(Texture2D)) as Texture2D;

		values.Clear();
		inputContext = new SkillContext(); 
	}

}
