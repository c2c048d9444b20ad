/*
 * Begins this Unit's attack state machine at the decision state.
 */
using UnityEngine;
using WelreNo;
using WelreNo.FSM.AttackState;

public class AttackStateMachine : WelreNo.FSM.StateMachine {

	// Use this for initialization
	void Start () {
		SetFirstState(new State_Decide(this, GetComponent<Unit>()));
	}
}
