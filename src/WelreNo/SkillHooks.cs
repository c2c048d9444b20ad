/*
 * Per-object cast and instantiation notifications for a skill, each invoked only when a handler is
 * attached.
 */
using UnityEngine;
using WelreNo.ScriptEngine;

namespace WelreNo
{
	public class SkillHooks : Plugin 
	{
		/// <summary>
		/// These are instance fields, so each SkillHooks object has its own listeners.
		/// </summary>
		public skillHook onCastDelegate;
		public skillHook onInstanceDelegate;

		public void OnCast(Skill s)
		{
			if (onCastDelegate != null)
				onCastDelegate(s);
		}
		public void OnInstance(Skill s)
		{
			if (onInstanceDelegate != null)
				onInstanceDelegate(s);
		}
	}
}
