/*
 * Defines a skill whose single pipeline holds one DamageThrowOnArea action. That action is given
 * two Resources paths, a grenade prefab and an explosion effect. Awake rebuilds the pipelines,
 * then the fields, then calls _PreProcess. Start publishes the public fields and quantifier values
 * to TextParser and parses description.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;
using System.Reflection;

[Serializable]
public class Explosive_Grenades_lvl1 : SkillModel
{
	public Explosive_Grenades_lvl1(){
	}

	/// <summary>
	/// Reset reruns Awake, so the pipeline and fields below are restored.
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
		// TextParser.variables is static, so it is cleared and then refilled with this object's
		// public field names and values.
		FieldInfo[] fields = this.GetType().GetFields();
		TextParser.variables.Clear();
		foreach (FieldInfo field in fields){
			TextParser.variables.Add(field.Name, field.GetValue(this));
		}

		foreach (var item in values)
		{
			// Each entry's index looks up a quantifier name, and its value is stored as a float
			// under the lower-camel-case form of that name.
			TextParser.variables.Add(Utility.NormalStringToLowerCamelCase(GameManager.Instance.pointsQuantifierNames[item.index]), (float)item.value);
		}

		description = TextParser.Parse(description);
	}

	public void ResetPipelineModels(){
		// Clearing first keeps a second Awake from adding the pipeline twice.
		pipelineModels.Clear();
		Script.PipelineModel pipelineModel;

		pipelineModel = new Script.PipelineModel(0, 0.1f, false, null);
		var action0 = ScriptableObject.CreateInstance<DamageThrowOnArea>();
		action0.Init(0, false, 350, 6, 10, 4, "ScriptEngine/SkillModels/Explosive_Grenades_lvl1/ExplosiveGrenade", "ScriptEngine/SkillModels/Explosive_Grenades_lvl1/FX_sldt_grenade_explosive");
		pipelineModel.actionsModels.Add(action0);

		pipelineModels.Add(pipelineModel);
	}

	public void ResetSkillModel(){
		displayName = "Grenade explosive";
		description = "Une grenade explosive efficace";
		level = 1;
		activable = true;
		autoCastable = false;
		manuallyCancelable = true;
		maxInstances = 0;
		range = 25;
		AOE = 0;
		cooldown = 10;
		castTime = 0;
		onCastStates = 0;
		preview = Resources.Load("ScriptEngine/Previews/DotPreview", typeof(GameObject)) as GameObject;
		rangeFeedback = Resources.Load("ScriptEngine/RangeFeedback/CircleRangeFeedback", typeof(GameObject)) as GameObject;
		icon = Resources.Load("ScriptEngine/SkillModels/Explosive_Grenades_lvl1/Explosive_Grenade_lvl1", typeof(Texture2D)) as Texture2D;
		// instanceAudio is loaded in the same way as the icon, and a missing clip leaves it null.
		instanceAudio = Resources.Load("audio_file/3D/CHARACTER/MIROSLAV VASILIEV/SKILLS/GRENADE/PIN_PULLED_GRENADE", typeof(AudioClip)) as AudioClip;


		values.Clear();
		inputContext = new SkillContext(); 
	}

}
