/*
 * Per-unit stat filters that run before the global ones. Each method applies this object's
 * delegate if one is present, then passes the result to the matching GlobalFilters method. The
 * order matters when the changes don't commute: a unit filter that doubles 10 to 20 followed by a
 * global +5 gives 25, whereas the reverse order would give 30. PointsQuantifier reads its maximum
 * and regeneration values through here.
 */
using UnityEngine;
using WelreNo.ScriptEngine;

namespace WelreNo
{
	public class UnitFilters : Plugin 
	{
		/// <summary>
		/// These are instance fields, so a filter attached here affects only values read through
		/// this object.
		/// </summary>
		public floatFilter onSkillRangeDelegate;
		public floatFilter onSkillAOEDelegate;
		public floatFilter onSkillCastTimeDelegate;
		public floatFilter onSkillCooldownDelegate;
		public floatFilter onAttackRangeDelegate;
		public floatFilter onAttackDamageDelegate;
		public floatFilter onAttackCooldownDelegate;
		public floatFilter onDefendArmorDelegate;
		public floatFilter onDefendPQMaxValueDelegate;
		public floatFilter onDefendPQRegenDelegate;

		/// <summary>
		/// The value reaches the global filter even when no unit delegate is set.
		/// </summary>
		public float OnSkillRange(float v)
		{
			if (onSkillRangeDelegate != null)
				v = onSkillRangeDelegate(v);
			return GlobalFilters.OnSkillRange(v);
		}
		public float OnSkillAOE(float v)
		{
			if (onSkillAOEDelegate != null)
				v = onSkillAOEDelegate(v);
			return GlobalFilters.OnSkillAOE(v);
		}
		public float OnSkillCastTime(float v)
		{
			if (onSkillCastTimeDelegate != null)
				v = onSkillCastTimeDelegate(v);
			return GlobalFilters.OnSkillCastTime(v);
		}
		public float OnSkillCooldown(float v)
		{
			if (onSkillCooldownDelegate != null)
				v = onSkillCooldownDelegate(v);
			return GlobalFilters.OnSkillCooldown(v);
		}
		public float OnAttackRange(float v)
		{
			if (onAttackRangeDelegate != null)
				v = onAttackRangeDelegate(v);
			return GlobalFilters.OnAttackRange(v);
		}
		public float OnAttackDamage(float v)
		{
			if (onAttackDamageDelegate != null)
				v = onAttackDamageDelegate(v);
			return GlobalFilters.OnAttackDamage(v);
		}
		public float OnAttackCooldown(float v)
		{
			if (onAttackCooldownDelegate != null)
				v = onAttackCooldownDelegate(v);
			return GlobalFilters.OnAttackCooldown(v);
		}
		public float OnDefendArmor(float v)
		{
			if (onDefendArmorDelegate != null)
				v = onDefendArmorDelegate(v);
			return GlobalFilters.OnDefendArmor(v);
		}
		/// <summary>
		/// The result is the ceiling that PointsQuantifier clamps against in Add, Set and Reset.
		/// </summary>
		public float OnDefendPQMaxValue(float v)
		{
			if (onDefendPQMaxValueDelegate != null)
				v = onDefendPQMaxValueDelegate(v);
			return GlobalFilters.OnDefendPQMaxValue(v);
		}
		public float OnDefendPQRegen(float v)
		{
			if (onDefendPQRegenDelegate != null)
				v = onDefendPQRegenDelegate(v);
			return GlobalFilters.OnDefendPQRegen(v);
		}
	}
}
