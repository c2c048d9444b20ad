/*
 * Builds the level-one stun grenade skill in code, one thrown state-change action in a single
 * pipeline, plus its display text, tuning values and assets. Awake runs the pipeline reset, then
 * the field reset, then _PreProcess. Start fills the text parser's variables from the public
 * fields and any quantifier values, then replaces the description with the parsed text.
 */
using UnityEngine;
using System;
using System.Reflection;
using WelreNo.ScriptEngine;
using WelreNo;

[Serializable]
public class Astonishing_Grenade_lvl1 : SkillModel {
	
	void Reset()
	{
		// Hooks the editor's Reset into Awake so the inspector's reset rebuilds the whole skill.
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
		// The variable table is reached through the type and is cleared first, so entries left by
		// another skill don't leak into this description.
		TextParser.variables.Clear();
		foreach(FieldInfo info in infos)
		{
			TextParser.variables.Add(info.Name, info.GetValue(this));
		}
		foreach(ConstPointsQuantifier value in values)
		{
			TextParser.variables.Add(Utility.NormalStringToLowerCamelCase(Singleton<GameManager>.Instance.pointsQuantifierNames[value.index]), (float)value.value);
		}
		description = TextParser.Parse(description);
	}
	
	public void ResetPipelineModels()
	{
		pipelineModels.Clear();

		Script.PipelineModel pipelineModel0 = new Script.PipelineModel(0f, 0.1f);

		ChangeStatesThrowOnArea action0 = ScriptableObject.CreateInstance<ChangeStatesThrowOnArea>();
		// By ChangeStatesThrowOnArea.Init's order, this sets duration 0, no ally hit, states
		// lasting 6, an area of 5, a speed of 10, blocking tag mask 4 and state mask 8. The last
		// two arguments are the thrown prefab and the prefab used for the impact.
		action0.Init(0f, false, 6f, 5f, 10f, 4, 8, "ScriptEngine/SkillModels/Astonishing_Grenade_lvl1/Grenade", "ScriptEngine/SkillModels/Astonishing_Grenade_lvl1/FX_sldt_stun_grenade");
		pipelineModel0.actionsModels.Add(action0);

		pipelineModels.Add (pipelineModel0);
	}
	
	public void ResetSkillModel()
	{
        displayName = "Grenade Etourdissante";
        description = "Grenade etourdissante qui ralentit l'ennemi";
		level= 1;
		activable= true;
        autoCastable = false;
        manuallyCancelable = true;
        maxInstances = 0;
        // Range 20 with AOE 0: the thrown action carries its own area of 5, so the skill's own AOE
        // stays at zero.
        range = 20f;
        AOE = 0f;
        cooldown = 15f;
        castTime = 0f;
        onCastStates = 0;

        // DotPreview checks CanCast at the mouse point, and the circle feedback shows the range.
        preview = Resources.Load("ScriptEngine/Previews/DotPreview", typeof(GameObject)) as GameObject;
        rangeFeedback = Resources.Load("ScriptEngine/RangeFeedback/CircleRangeFeedback", typeof(GameObject)) as GameObject;
        icon = Resources.Load<Texture2D>("ScriptEngine/SkillModels/Astonishing_Grenade_lvl1/Astonishing_Grenade_lvl1");
		instanceAudio = Resources.Load("audio_file/3D/CHARACTER/MIROSLAV VASILIEV/SKILLS/BOMB_STOP_MIROSLAV", typeof(AudioClip)) as AudioClip; ;
        values.Clear();
        inputContext = new SkillContext();

	}
	
	
}
