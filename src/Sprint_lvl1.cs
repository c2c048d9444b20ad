/*
 * Defines an activable sprint skill whose single pipeline, built with 0 and 10, holds a
 * ChangeMoveSpeed action given 10 and 120. maxInstances is 1 and the cooldown is 15, and an
 * instance audio clip is loaded along with the icon. Awake, Reset and Start follow the shared
 * skill-model order.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;

[System.Serializable]
public class Sprint_lvl1 : SkillModel
{
	public Sprint_lvl1() : base()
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
		foreach (ConstPointsQuantifier q in values)
		{
			TextParser.variables.Add(Utility.NormalStringToLowerCamelCase(Singleton<GameManager>.Instance.pointsQuantifierNames[q.index]), (float)q.value);
		}

		description = TextParser.Parse(description);
	}

	public void ResetPipelineModels()
	{
		pipelineModels.Clear();
		PipelineModel _pipelineModels0 = new PipelineModel(0, 10);
		ChangeMoveSpeed _actionsModels = ScriptableObject.CreateInstance<ChangeMoveSpeed>();
		_actionsModels.Init(10, 120);
		_pipelineModels0.actionsModels.Add(_actionsModels);
		pipelineModels.Add(_pipelineModels0);
	}

	public void ResetSkillModel()
	{
		displayName = "Sprint";
		description = "Augmente la vitesse de deplacement";
		level = 1;
		activable = true;
		autoCastable = false;
		manuallyCancelable = false;
		// This differs from the passive Speed_Up_lvl1, which leaves maxInstances at 0 and is not
		// activable.
		maxInstances = 1;
		range = 0;
		AOE = 0;
		cooldown = 15;
		castTime = 0;
		onCastStates = 0;
		icon = (Resources.Load("ScriptEngine/SkillModels/Sprint_lvl1/Sprint_lvl1", typeof(Texture2D))) as Texture2D;
		// Resources.Load returns null when no asset is at the path, and the as cast then leaves
		// instanceAudio null, with no error raised here.
		instanceAudio = (Resources.Load("audio_file/3D/CHARACTER/MIROSLAV VASILIEV/SKILLS/SPRINT_MIROSLAV", typeof(AudioClip))) as AudioClip;
		values.Clear();
		inputContext = new SkillContext();
	}

}
