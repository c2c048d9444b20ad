using UnityEngine;
using WelreNo.ScriptEngine;

namespace WelreNo
{
	public class SkillHooks : Plugin 
	{
		/// <summary>
		/// Both hooks pass the Skill; a null delegate makes the call a no-op.
		/// </summary>
		public skillHook onCastDelegate;
		public skillHook onInstanceDelegate;

		public void OnCast(Skill u)
		{
			if (onCastDelegate != null)
				onCastDelegate(u);
		}
		public void OnInstance(Skill u)
		{
			if (onInstanceDelegate != null)
				onInstanceDelegate(u);
		}
	}
}
