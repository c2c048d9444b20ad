/*
 * Per-unit event hooks for orders, life cycle, frame updates, interactions, state changes, defence
 * and attack output objects. Start, alive, pre-death and post-death fire the unit's own delegate
 * first and then the matching GlobalHooks event, so global listeners run after per-unit ones. The
 * remaining events stay local to this object. Each method skips its delegate when it is null.
 */
using UnityEngine;
using WelreNo.ScriptEngine;


namespace WelreNo
{
	public class UnitHooks : Plugin
	{
		public orderHook onOrderDelegate;
		public unitHook onStartDelegate;
		public unitHook onAliveDelegate;
		public unitHook onPreDeathDelegate;
		public unitHook onPostDeathDelegate;
		public unitHook onUpdateDelegate;
		public unitHook onLateUpdateDelegate;
		public unitInteractionHook onInteractionDelegate;
		public unitHook onStatesChangeDelegate;
		public unitHook onDefendDelegate;
		public gameObjectHook onAttackOutputObjectDelegate;
		


		public void OnOrder(Order o)
		{
			if (onOrderDelegate != null)
				onOrderDelegate(o);
		}
		/// <summary>
		/// If the unit handler throws, the global hook does not run.
		/// </summary>
		public void OnStart(Unit u)
		{
			if (onStartDelegate != null)
				onStartDelegate(u);
			GlobalHooks.OnUnitStart(u);
		}
		public void OnAlive(Unit u)
		{
			if (onAliveDelegate != null)
				onAliveDelegate(u);
			GlobalHooks.OnUnitAlive(u);
		}
		public void OnPreDeath(Unit u)
		{
			if (onPreDeathDelegate != null)
				onPreDeathDelegate(u);
			GlobalHooks.OnUnitPreDeath(u);
		}
		public void OnPostDeath(Unit u)
		{
			if (onPostDeathDelegate != null)
				onPostDeathDelegate(u);
			GlobalHooks.OnUnitPostDeath(u);
		}
		/// <summary>
		/// Unlike the life-cycle methods, this raises no global counterpart.
		/// </summary>
		public void OnUpdate(Unit u)
		{
			if (onUpdateDelegate != null)
				onUpdateDelegate(u);
		}
		public void OnLateUpdate(Unit u)
		{
			if (onLateUpdateDelegate != null)
				onLateUpdateDelegate(u);
		}
		public void OnInteraction(UnitInteraction ui)
		{
			if (onInteractionDelegate != null)
				onInteractionDelegate(ui);
		}
		public void OnStatesChange(Unit u)
		{
			if (onStatesChangeDelegate != null)
				onStatesChangeDelegate(u);
		}
		public void OnDefend(Unit u)
		{
			if (onDefendDelegate != null)
				onDefendDelegate(u);
		}
		public void OnAttackOutputObject(GameObject go)
		{
			if (onAttackOutputObjectDelegate != null)
				onAttackOutputObjectDelegate(go);
		}
	}
}
