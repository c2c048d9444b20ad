/*
 * Defines a melee skill whose pipeline spawns an effect on the allied hero and then applies a
 * physical AOEDamage. As in the other skill models, Awake builds the pipelines before it sets the
 * skill fields and calls _PreProcess. Start turns description into text parsed with this object's
 * public field values.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;
using System.Reflection;

[Serializable]
public class Bladestorm_lvl1 : SkillModel
{
	public Bladestorm_lvl1(){
	}

	/// <summary>
	/// Reset reruns the same build as Awake and overwrites any values changed in the Inspector.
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
		// The static TextParser variables are cleared and then loaded with the name and current
		// value of each public field.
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

		// The pipeline is created first. Both actions are appended to it in order, the effect
		// spawn and then AOEDamage, before the pipeline is added to pipelineModels.
		pipelineModel = new Script.PipelineModel(0, 2, false, null);
		var action0 = ScriptableObject.CreateInstance<InstantiateGameObject>();
		action0.Init(0, "ScriptEngine/SkillModels/Bladestorm_lvl1/FX_sldt_tempete_lame", 3, (int)GameManager.TargetTypes.AllyHero, false);
		pipelineModel.actionsModels.Add(action0);
		
		var action1 = ScriptableObject.CreateInstance<AOEDamage>();
		// The first argument, 2, equals the pipeline's second argument.
		action1.Init(2, false, 4, 4, 800, (int)GameManager.DamageTypes.Physical);
		pipelineModel.actionsModels.Add(action1);

		pipelineModels.Add(pipelineModel);
	}

	public void ResetSkillModel(){
		displayName = "Tempete de lames";
		description = "Une attaque au corps a corps devastatrice";
		level = 1;
		activable = true;
		autoCastable = false;
		manuallyCancelable = false;
		maxInstances = 1;
		range = 0;
		AOE = 1;
		cooldown = 6;
		castTime = 0;
		onCastStates = 0;
		icon = Resources.Load("ScriptEngine/SkillModels/Bladestorm_lvl1/Bladestorm_lvl1", typeof(Texture2D)) as Texture2D;
		instanceAudio = Resources.Load("audio_file/3D/CHARACTER/MIROSLAV VASILIEV/SKILLS/BLADE_STORM_MIROSLAV", typeof(AudioClip)) as AudioClip;


		// Clearing values here means the loop in Start sees only entries added after Awake.
		values.Clear();
		inputContext = new SkillContext(); 
	}

}
