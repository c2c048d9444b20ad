/*
 * Defines a turret-placement skill whose single pipeline instantiates the MiniTurret prefab with
 * 25 and 3. It has a range of 20 and a cooldown of 10, a turret preview and a circle range
 * feedback, and it takes input through SkillTurretContext. CanCast accepts a cast only when the
 * target object carries the tag turetPosition; caster and position are not checked. Awake, Reset
 * and Start follow the shared skill-model order.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;

[System.Serializable]
public class Turret_lvl1 : SkillModel
{
	public Turret_lvl1() : base()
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
		PipelineModel _pipelineModels0 = new PipelineModel(0, 0);
		InstantiateGameObject _actionsModels = ScriptableObject.CreateInstance<InstantiateGameObject>();
		_actionsModels.Init(0, "ScriptEngine/SkillModels/Turret_lvl1/MiniTurret", 25, 3, false);
		_pipelineModels0.actionsModels.Add(_actionsModels);
		pipelineModels.Add(_pipelineModels0);
	}

	public void ResetSkillModel()
	{
		displayName = "Tourelle";
		description = "";
		level = 1;
		activable = true;
		autoCastable = false;
		manuallyCancelable = true;
		maxInstances = 0;
		range = 20;
		AOE = 0;
		cooldown = 10;
		castTime = 0;
		onCastStates = 0;
		preview = (Resources.Load("ScriptEngine/Previews/TurretPreview", typeof(GameObject))) as GameObject;
		rangeFeedback = (Resources.Load("ScriptEngine/RangeFeedback/CircleRangeFeedback", typeof(GameObject))) as GameObject;
		icon = (Resources.Load("ScriptEngine/SkillModels/Turret_lvl1/Turret_lvl1", typeof(Texture2D))) as Texture2D;
		values.Clear();
		inputContext = new SkillTurretContext();
	}

	public override bool CanCast(Unit caster, Vector3 position, GameObject target)
	{
		// The null test comes first so that target.tag is never read on a null target; the tag
		// comparison is exact, spelling and case included.
		return (target != null && target.tag.Equals("turetPosition"));
	}

}
