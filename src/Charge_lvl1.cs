/*
 * Defines a skill with two pipelines. The first runs AttractiveCharge and then a physical
 * AOEDamage, and the second spawns a charge effect on the allied hero. Awake builds both pipelines
 * before it assigns the skill fields and calls _PreProcess. Start fills the shared TextParser
 * variables from this object before parsing description.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;
using System.Reflection;

[Serializable]
public class Charge_lvl1 : SkillModel
{
	public Charge_lvl1(){
	}

	/// <summary>
	/// Reset reuses Awake, so both pipelines and all fields are rebuilt from the values in this
	/// file.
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
		// TextParser.variables is static, so it is cleared here before this skill's public field
		// names and values are added.
		FieldInfo[] fields = this.GetType().GetFields();
		TextParser.variables.Clear();
		foreach (FieldInfo field in fields){
			TextParser.variables.Add(field.Name, field.GetValue(this));
		}

		foreach (var item in values)
		{
			// Because Awake clears values, this adds keys only for entries placed in values after
			// Awake.
			TextParser.variables.Add(Utility.NormalStringToLowerCamelCase(GameManager.Instance.pointsQuantifierNames[item.index]), (float)item.value);
		}

		description = TextParser.Parse(description);
	}

	public void ResetPipelineModels(){
		pipelineModels.Clear();
		Script.PipelineModel pipelineModel;

		// The same local variable is reused for both pipelines. Each pipeline is added to
		// pipelineModels before the variable is pointed at a new instance.
		pipelineModel = new Script.PipelineModel(0, 0.4f, false, null);
		var action0 = ScriptableObject.CreateInstance<AttractiveCharge>();
		action0.Init(0.35f, 80, 2, 4);
		pipelineModel.actionsModels.Add(action0);
		
		var action1 = ScriptableObject.CreateInstance<AOEDamage>();
		action1.Init(1, false, 4, 4, 250, (int)GameManager.DamageTypes.Physical);
		pipelineModel.actionsModels.Add(action1);

		pipelineModels.Add(pipelineModel);

		// The second pipeline's second argument, 1, is the same value that is passed first to the
		// effect action.
		pipelineModel = new Script.PipelineModel(0, 1, false, null);
		var action2 = ScriptableObject.CreateInstance<InstantiateGameObject>();
		action2.Init(1, "ScriptEngine/SkillModels/Charge_lvl1/FX_sldt_charge", 1, (int)GameManager.TargetTypes.AllyHero, false);
		pipelineModel.actionsModels.Add(action2);
		pipelineModels.Add(pipelineModel);
	}

	public void ResetSkillModel(){
		displayName = "Charge";
		description = "Charge les ennemis, occasionnant d'importants degats et les faisant reculer";
		level = 1;
		activable = true;
		autoCastable = false;
		manuallyCancelable = false;
		maxInstances = 1;
		range = 0;
		AOE = 0;
		cooldown = 10;
		castTime = 0;
		onCastStates = 0;
		// A preview is loaded but rangeFeedback is not assigned, so rangeFeedback keeps whatever
		// value it had before this call.
		preview = Resources.Load("ScriptEngine/Previews/DotPreview", typeof(GameObject)) as GameObject;
		icon = Resources.Load("ScriptEngine/SkillModels/Charge_lvl1/Charge_lvl1", typeof(Texture2D)) as Texture2D;
		instanceAudio = Resources.Load("audio_file/3D/CHARACTER/MIROSLAV VASILIEV/SKILLS/CHARGE_MIROSLAV", typeof(AudioClip)) as AudioClip;


		values.Clear();
		inputContext = new SkillContext(); 
	}

}
