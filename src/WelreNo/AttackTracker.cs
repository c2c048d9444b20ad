/*
 * MonoBehaviour that holds a unit, its attack handler, a position and a target as settable
 * properties.
 */
using UnityEngine;

namespace WelreNo {
public class AttackTracker :	MonoBehaviour {
		public AttackTracker ()
		{
		}

		public Unit unit { get; set; }

		public AttackHandler ah { get; set; }

		public Vector3 position{ get; set; }

		public Unit target { get; set; }
	}
}
