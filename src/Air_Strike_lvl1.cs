/*
 * Builds the level-one air strike skill in code, one meteor-storm action in a single pipeline, and
 * fills in the skill's tuning values and loaded assets. Awake rebuilds the pipeline first, then
 * the skill fields, and then calls _PreProcess on the result. Start later uses reflection on the
 * finished fields to fill in the placeholders in the description text.
 */
using UnityEngine;
using System;
using System.Reflection;
using WelreNo.ScriptEngine;
using WelreNo;

[Serializable]
public class Air_Strike_lvl1 : SkillModel {

	/// <summary>
	/// The editor's Reset goes through Awake, so resetting the component in the inspector restores
	/// every value set below.
	/// </summary>
	void Reset()
	{
		Awake();
	}

	void Awake()
	{
		ResetPipelineModels();
		
		ResetSkillModel();
		
		_PreProcess();
	}



	void Start()
	{
		//must be set so we wan parse the description
		FieldInfo[] infos = GetType().GetFields();
		// The variable table is reached through the type and is cleared first, so it holds only
		// this skill's values when the description is parsed.
		TextParser.variables.Clear();
		foreach(FieldInfo info in infos)
		{
			TextParser.variables.Add(info.Name, info.GetValue(this));
		}
		// Each quantifier is keyed by its name from GameManager, turned into lower camel case,
		// with its value as a float. ResetSkillModel clears this list, so values only appear here
		// if it is filled again before Start runs.
		foreach(ConstPointsQuantifier value in values)
		{
			TextParser.variables.Add(Utility.NormalStringToLowerCamelCase(Singleton<GameManager>.Instance.pointsQuantifierNames[value.index]), (float)value.value);
		}
		description = TextParser.Parse(description);
	}
	
	public void ResetPipelineModels()
	{
		pipelineModels.Clear();

		Script.PipelineModel pipelineModel0 = new Script.PipelineModel(0f, 5f);
		
		DropMeteorStorm action0 = ScriptableObject.CreateInstance<DropMeteorStorm>();
		// Through DropMeteorStorm.Init this sets a duration of 0.13, a radius of 2.8, damage of
		// 450 and no ally hurt, and loads the meteor prefab. The meteors land within half of the
		// AOE set below, 10 * 0.5 = 5 units of the target point.
		action0.Init(0.13f, 2.8f, 450f, false, "ScriptEngine/SkillModels/Air_Strike_lvl1/FX_trt_mortar");
		pipelineModel0.actionsModels.Add(action0);
		
		pipelineModels.Add (pipelineModel0);
	}
	
	public void ResetSkillModel()
	{
		displayName= "Air Strike";
        description = "Pluie de missiles devastateurs sur une zone d'effet.";
		level= 1;
		activable= true;
        autoCastable = false;
        manuallyCancelable = false;
        maxInstances = 0;
        range = 0f;
        AOE = 10f;
        cooldown = 30f;
        castTime = 0f;
        onCastStates = 0;

        // Unlike the grenade skill, no range feedback prefab is set here.
        preview = Resources.Load("ScriptEngine/Previews/AOEPreview", typeof(GameObject)) as GameObject;
        icon = Resources.Load<Texture2D>("ScriptEngine/SkillModels/Air_Strike_lvl1/Air_Strike_lvl1");
        instanceAudio = Resources.Load("audio_file/3D/CHARACTER/MIROSLAV VASILIEV/SKILLS/AIRSTRIKE/AIRSTRIKE_LAUNCH_MIROSLAV", typeof(AudioClip)) as AudioClip; ;

        values.Clear();
        inputContext = new SkillContext();
	}
}
