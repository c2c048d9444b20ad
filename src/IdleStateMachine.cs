/*
 * On Start, sets a single IdleState as this machine's first state.
 */
using UnityEngine;
using WelreNo;
using WelreNo.FSM.Idle;

public class IdleStateMachine : WelreNo.FSM.StateMachine {

	void Start () {
		SetFirstState(new IdleState());
	}
}
