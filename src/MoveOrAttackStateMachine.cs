/*
 * Starts the state machine in a decision state bound to this object's Unit component.
 */
using UnityEngine;
using WelreNo;
using WelreNo.FSM;
using WelreNo.FSM.MoveOrAttackState;

public class MoveOrAttackStateMachine : StateMachine
{
    public MoveOrAttackStateMachine()
    {
		
    }
	
	void Start()
    {
		this.SetFirstState(new State_Decide(this, GetComponent<Unit>()));
	}
}
