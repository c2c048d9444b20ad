/*
 * Sets up a bomb skill with two pipelines, added in order. The first, built with 0 and 6,
 * instantiates a bomb object and applies an AOEDamage. The second, built with 6 and 0.1,
 * instantiates the FX_tech_tempete effect and applies a second AOEDamage with 1000 in place of
 * 200. The 6 that ends the first pipeline's constructor is the 6 that starts the second's. Awake,
 * Reset and Start follow the shared skill-model order.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using System;
using UnityEngine;

[System.Serializable]
public class Sticky_Bomb_lvl1 : SkillModel
{
	public Sticky_Bomb_lvl1() : base()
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
		_actionsModels.Init(0, "ScriptEngine/SkillModels/Sticky_Bomb_lvl1/GameObject", 10, 2, false);
		_pipelineModels0.actionsModels.Add(_actionsModels);
		AOEDamage _actionsModels1 = ScriptableObject.CreateInstance<AOEDamage>();
		// The first AOEDamage gets 2, 4, 2, 200 and 1; the second one below gets 1, 4, 4, 1000 and
		// 1.
		_actionsModels1.Init(2, false, 4, 2, 200, 1);
		_pipelineModels0.actionsModels.Add(_actionsModels1);
		pipelineModels.Add(_pipelineModels0);
		// Both 6 values are separate literals, so changing one leaves the other as it was.
		PipelineModel _pipelineModels1 = new PipelineModel(6, (float)0.1);
		InstantiateGameObject _actionsModels0 = ScriptableObject.CreateInstance<InstantiateGameObject>();
		_actionsModels0.Init(0, "ScriptEngine/SkillModels/Sticky_Bomb_lvl1/FX_tech_tempete", 2, 2, false);
		_pipelineModels1.actionsModels.Add(_actionsModels0);
		AOEDamage _actionsModels2 = ScriptableObject.CreateInstance<AOEDamage>();
		_actionsModels2.Init(1, false, 4, 4, 1000, 1);
		_pipelineModels1.actionsModels.Add(_actionsModels2);
		pipelineModels.Add(_pipelineModels1);
	}

	public void ResetSkillModel()
	{
		displayName = "Bombe collante";
		description = "Colle une bombe et l'explose apres 10 secondes.";
		level = 1;
		activable = true;
		autoCastable = false;
		manuallyCancelable = true;
		maxInstances = 0;
		// The range of 25 pairs with the circle range feedback loaded below.
		range = 25;
		AOE = 2;
		cooldown = 10;
		castTime = 0;
		onCastStates = 0;
		preview = (Resources.Load("ScriptEngine/Previews/DotPreview", typeof(GameObject))) as GameObject;
		rangeFeedback = (Resources.Load("ScriptEngine/RangeFeedback/CircleRangeFeedback", typeof(GameObject))) as GameObject;
		icon = (Resources.Load("ScriptEngine/SkillModels/Sticky_Bomb_lvl1/Sticky_Bomb_lvl1", typeof(Texture2D))) as Texture2D;
		values.Clear();
		inputContext = new SkillContext();
	}

	public override bool CanCast(Unit caster, Vector3 position, GameObject target)
	{
		// Casting needs an object target other than the caster.
		return (target != caster.gameObject && target != null);
	}

}
