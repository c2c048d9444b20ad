/*
 * Component that keeps a reference to a Unit on the GameObject it is attached to.
 */
using UnityEngine;
using WelreNo.ScriptEngine;

namespace WelreNo
{
	public class OriginTracker : MonoBehaviour 
	{
		public Unit unit{ get; set; }
	}
}
