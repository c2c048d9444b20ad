/*
 * Builds an activable shield skill with one pipeline, built with 0 and 6. That pipeline first
 * instantiates a shield effect and then runs a PowerUpPointsQuantifier given 100, 1 and 100.
 * maxInstances is 1 and the cooldown is 25, and an instance audio clip is loaded along with the
 * icon. Awake, Reset and Start follow the shared skill-model order.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;

[System.Serializable]
public class Superior_Shielding_lvl1 : SkillModel
{
	public Superior_Shielding_lvl1() : base()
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
		PipelineModel _pipelineModels0 = new PipelineModel(0, 6);
		InstantiateGameObject _actionsModels = ScriptableObject.CreateInstance<InstantiateGameObject>();
		// The 6 passed here equals the pipeline's second argument; both are separate literals, so
		// a change to one leaves the other as it is.
		_actionsModels.Init(0, "ScriptEngine/SkillModels/Superior_Shielding_lvl1/FX_sldt_bouclier_superieur", 6, 1, false);
		_pipelineModels0.actionsModels.Add(_actionsModels);
		PowerUpPointsQuantifier _actionsModels1 = ScriptableObject.CreateInstance<PowerUpPointsQuantifier>();
		_actionsModels1.Init(100, 1, 100);
		_pipelineModels0.actionsModels.Add(_actionsModels1);
		pipelineModels.Add(_pipelineModels0);
	}

	public void ResetSkillModel()
	{
		displayName = "Bouclier superieur";
		description = "Augmente la resistance du bouclier";
		level = 1;
		activable = true;
		autoCastable = false;
		manuallyCancelable = false;
		maxInstances = 1;
		range = 0;
		AOE = 0;
		cooldown = 25;
		castTime = 0;
		onCastStates = 0;
		icon = (Resources.Load("ScriptEngine/SkillModels/Superior_Shielding_lvl1/Superior_Shielding_lvl1", typeof(Texture2D))) as Texture2D;
		// As with the icon, Resources.Load yields null for a missing path, and the as cast then
		// keeps instanceAudio null.
		instanceAudio = (Resources.Load("audio_file/3D/CHARACTER/MIROSLAV VASILIEV/SKILLS/BOUCLIER_MIROSLAV", typeof(AudioClip))) as AudioClip;
		values.Clear();
		inputContext = new SkillContext();
	}

}
