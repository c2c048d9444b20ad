/*
 * An idle state built with a null machine that overrides no callbacks.
 */
using UnityEngine;
using WelreNo.FSM;

namespace WelreNo.FSM.Idle{
	public class IdleState : State
	{
		public IdleState() : base(null){}
	}
}
