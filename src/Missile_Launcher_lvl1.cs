/*
 * Defines a missile skill with one pipeline holding a DamageUpDownMoveAction, which is given a
 * missile prefab path and an effect path. The skill has an AOE of 24, a cooldown of 120 and a dot
 * preview. Awake builds the pipeline before the fields and only then calls _PreProcess, and Reset
 * reruns Awake. Start loads the public fields and values entries into the shared
 * TextParser.variables and parses the description with them.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;

[System.Serializable]
public class Missile_Launcher_lvl1 : SkillModel
{
	public Missile_Launcher_lvl1() : base()
	{
	}

	private void Reset()
	{
		Awake();
	}

	private void Awake()
	{
		ResetPipelineModels();
		ResetSkillModel();
		_PreProcess();
	}

	private void Start()
	{
		System.Reflection.FieldInfo[] fields = this.GetType().GetFields();
		TextParser.variables.Clear();
		foreach (System.Reflection.FieldInfo field in fields)
		{
			TextParser.variables.Add(field.Name, field.GetValue(this));
		}
		// ResetSkillModel empties values and adds nothing, so this loop only adds names if entries
		// are put in after Awake.
		foreach (ConstPointsQuantifier q in values)
		{
			TextParser.variables.Add(Utility.NormalStringToLowerCamelCase(Singleton<GameManager>.Instance.pointsQuantifierNames[q.index]), (float)q.value);
		}

		description = TextParser.Parse(description);
	}

	public void ResetPipelineModels()
	{
		pipelineModels.Clear();
		PipelineModel _pipelineModels0 = new PipelineModel(0, 0);
		DamageUpDownMoveAction _actionsModels = ScriptableObject.CreateInstance<DamageUpDownMoveAction>();
		// Both strings are paths under the Resources folder, written in the same form as the ones
		// passed to Resources.Load further down.
		_actionsModels.Init(0, false, 2000, 24, 2, 12, "ScriptEngine/SkillModels/Missile_Launcher_lvl1/NuclearMissile", "ScriptEngine/SkillModels/Missile_Launcher_lvl1/FX_missil_launcher");
		_pipelineModels0.actionsModels.Add(_actionsModels);
		pipelineModels.Add(_pipelineModels0);
	}

	public void ResetSkillModel()
	{
		displayName = "Nuclear Prevention";
		description = "Lance un missile nucleaire.";
		level = 1;
		activable = true;
		autoCastable = false;
		manuallyCancelable = true;
		maxInstances = 0;
		range = 0;
		AOE = 24;
		cooldown = 120;
		castTime = 0;
		onCastStates = 0;
		preview = (Resources.Load("ScriptEngine/Previews/DotPreview", typeof(GameObject))) as GameObject;
		icon = (Resources.Load("ScriptEngine/SkillModels/Missile_Launcher_lvl1/Missile_Launcher_lvl1", typeof(Texture2D))) as Texture2D;
		values.Clear();
		inputContext = new SkillContext();
	}

}
