/*
 * Shared static notification points for unit life-cycle, selection, wave and win/lose events. Each
 * On method invokes its delegate only when a listener is subscribed, so calling it with no
 * listeners does nothing. UnitHooks forwards unit start, alive, pre-death and post-death to these
 * methods after running its own per-unit delegate.
 */
using UnityEngine;

namespace WelreNo
{
	public class GlobalHooks : Plugin 
	{
		/// <summary>
		/// Unlike the instance fields in UnitHooks, these are static and fire for every unit.
		/// </summary>
		public static unitHook onUnitStartDelegate;
		public static unitHook onUnitPreDeathDelegate;
		public static unitHook onUnitPostDeathDelegate;
		public static unitHook onUnitAliveDelegate;
		public static voidHook onSelectionDelegate;	
		public static intHook onWaveEndDelegate;
		public static intHook onWaveStartDelegate;
		public static voidHook onWinDelegate;
		public static voidHook onLoseDelegate;

		
		public static void OnUnitStart(Unit u)
		{
			if (onUnitStartDelegate != null)
				onUnitStartDelegate(u);
		}
		public static void OnUnitPreDeath(Unit u)
		{
			if (onUnitPreDeathDelegate != null)
				onUnitPreDeathDelegate(u);
		}
		public static void OnUnitPostDeath(Unit u)
		{
			if (onUnitPostDeathDelegate != null)
				onUnitPostDeathDelegate(u);
		}
		public static void OnUnitAlive(Unit u)
		{
			if (onUnitAliveDelegate != null)
				onUnitAliveDelegate(u);
		}
		public static void OnSelection()
		{
			if (onSelectionDelegate != null)
				onSelectionDelegate();
		}
		/// <summary>
		/// The wave number is passed through to the handler unchanged.
		/// </summary>
		public static void OnWaveEnd(int i)
		{
			if (onWaveEndDelegate != null)
				onWaveEndDelegate(i);
		}
		public static void OnWaveStart(int i)
		{
			if (onWaveStartDelegate != null)
				onWaveStartDelegate(i);
		}
		public static void OnWin()
		{
			if (onWinDelegate != null)
				onWinDelegate();
		}
		public static void OnLose()
		{
			if (onLoseDelegate != null)
				onLoseDelegate();
		}
	}
}
