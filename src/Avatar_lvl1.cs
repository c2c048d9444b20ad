/*
 * Builds a skill with one pipeline that spawns an effect prefab on the allied hero and then runs
 * an Avatar action, and it sets the skill's display, timing and asset fields. Unity's Awake and
 * the editor's Reset both rebuild the pipelines before the skill fields and then call _PreProcess.
 * Start later fills the shared TextParser variables from this object and rewrites description with
 * them.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;
using System.Reflection;

[Serializable]
public class Avatar_lvl1 : SkillModel
{
	public Avatar_lvl1(){
	}

	/// <summary>
	/// Reset is Unity's editor reset callback. It reruns the whole Awake build, so any values
	/// edited in the Inspector are overwritten.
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
		// TextParser.variables is static and shared by every skill, so it is cleared and refilled
		// here. GetFields returns only public fields, and each field's name becomes a variable
		// that holds its current value.
		FieldInfo[] fields = this.GetType().GetFields();
		TextParser.variables.Clear();
		foreach (FieldInfo field in fields){
			TextParser.variables.Add(field.Name, field.GetValue(this));
		}

		// ResetSkillModel empties values during Awake, so this loop adds only entries put into
		// values after that. Each index selects a points-quantifier name, which is turned into a
		// lower-camel-case key.
		foreach (var item in values)
		{
			TextParser.variables.Add(Utility.NormalStringToLowerCamelCase(GameManager.Instance.pointsQuantifierNames[item.index]), (float)item.value);
		}

		// This replaces the template text, so running Start a second time would parse text that
		// has already been parsed.
		description = TextParser.Parse(description);
	}

	public void ResetPipelineModels(){
		pipelineModels.Clear();
		Script.PipelineModel pipelineModel;

		pipelineModel = new Script.PipelineModel(0, 25, false, null);
		var action0 = ScriptableObject.CreateInstance<InstantiateGameObject>();
		action0.Init(0, "ScriptEngine/SkillModels/Avatar_lvl1/FX_sldt_avatar_char", 5, (int)GameManager.TargetTypes.AllyHero, false);
		pipelineModel.actionsModels.Add(action0);
		
		var action1 = ScriptableObject.CreateInstance<Avatar>();
		action1.Init(25, 650);
		pipelineModel.actionsModels.Add(action1);

		pipelineModels.Add(pipelineModel);
	}

	public void ResetSkillModel(){
		displayName = "Avatar";
		description = "Augmentation temporaire et importante des caracteristiques de Miroslav";
		level = 1;
		activable = true;
		autoCastable = false;
		manuallyCancelable = true;
		maxInstances = 0;
		range = 0;
		AOE = 0;
		cooldown = 60;
		castTime = 0;
		onCastStates = 0;
		icon = Resources.Load("ScriptEngine/SkillModels/Avatar_lvl1/Avatar_lvl1", typeof(Texture2D)) as Texture2D;
		instanceAudio = Resources.Load("audio_file/3D/CHARACTER/MIROSLAV VASILIEV/SKILLS/AVATAR_MIROSLAV", typeof(AudioClip)) as AudioClip;


		values.Clear();
		inputContext = new SkillContext(); 
	}

}
