/*
 * Declares the delegate signatures used by the hook and filter classes, which inherit from Plugin
 * so they can use these nested types unqualified.
 */
using UnityEngine;
using WelreNo.ScriptEngine;

namespace WelreNo
{
	public class Plugin
	{
		public delegate void intHook (int i);
		public delegate void spawnManagerHook (SpawnManager sm);
		public delegate void orderHook (Order o);
		public delegate void unitInteractionHook (UnitInteraction ui);
		public delegate void unitHook (Unit u);
		public delegate void gameObjectHook (GameObject go);
		public delegate void voidHook ();
		public delegate void skillHook (Skill s);
		/// <summary>
		/// Filters return a replacement value, while hooks return nothing and only observe.
		/// </summary>
		public delegate int intFilter(int i);
		public delegate float floatFilter(float f);
		public delegate string stringFilter(string s);
	}
}
