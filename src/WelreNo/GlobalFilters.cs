/*
 * Holds one shared float filter for each skill, attack and defence stat, and applies it whenever
 * that stat value is read. Each On method passes the value through its delegate when one is set
 * and otherwise returns it unchanged. UnitFilters calls these methods after applying its own
 * per-unit filter, so a global filter receives the value the unit has already filtered. Because
 * the fields are static, every caller shares the same filters.
 */
using UnityEngine;
using WelreNo.ScriptEngine;

namespace WelreNo
{
	public class GlobalFilters : Plugin 
	{
		//SKEL
		public static floatFilter onSkillRangeDelegate;
		public static floatFilter onSkillAOEDelegate;
		public static floatFilter onSkillCastTimeDelegate;
		public static floatFilter onSkillCooldownDelegate;

		//ATTK
		public static floatFilter onAttackRangeDelegate;
		public static floatFilter onAttackDamageDelegate;
		public static floatFilter onAttackCooldownDelegate;

		//DEF
		public static floatFilter onDefendArmorDelegate;
		public static floatFilter onDefendPQMaxValueDelegate;
		public static floatFilter onDefendPQRegenDelegate;

		/// <summary>
		/// If several handlers are chained with +=, a multicast delegate returns only the last
		/// handler's result, and each handler receives the original v. For example, handlers x*2
		/// then x+1 on 10 give 11, not 21.
		/// </summary>
		public static float OnSkillRange(float v)
		{
			if (onSkillRangeDelegate != null)
				v = onSkillRangeDelegate(v);
			return v;
		}
		public static float OnSkillAOE(float v)
		{
			if (onSkillAOEDelegate != null)
				v = onSkillAOEDelegate(v);
			return v;
		}
		public static float OnSkillCastTime(float v)
		{
			if (onSkillCastTimeDelegate != null)
				v = onSkillCastTimeDelegate(v);
			return v;
		}
		public static float OnSkillCooldown(float v)
		{
			if (onSkillCooldownDelegate != null)
				v = onSkillCooldownDelegate(v);
			return v;
		}
		public static float OnAttackRange(float v)
		{
			if (onAttackRangeDelegate != null)
				v = onAttackRangeDelegate(v);
			return v;
		}
		public static float OnAttackDamage(float v)
		{
			if (onAttackDamageDelegate != null)
				v = onAttackDamageDelegate(v);
			return v;
		}
		public static float OnAttackCooldown(float v)
		{
			if (onAttackCooldownDelegate != null)
				v = onAttackCooldownDelegate(v);
			return v;
		}
		public static float OnDefendArmor(float v)
		{
			if (onDefendArmorDelegate != null)
				v = onDefendArmorDelegate(v);
			return v;
		}
		/// <summary>
		/// PointsQuantifier reaches this through UnitFilters and uses the result as the clamp
		/// ceiling.
		/// </summary>
		public static float OnDefendPQMaxValue(float v)
		{
			if (onDefendPQMaxValueDelegate != null)
				v = onDefendPQMaxValueDelegate(v);
			return v;
		}
		public static float OnDefendPQRegen(float v)
		{
			if (onDefendPQRegenDelegate != null)
				v = onDefendPQRegenDelegate(v);
			return v;
		}
	}
}
