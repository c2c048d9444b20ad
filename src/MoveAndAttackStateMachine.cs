/*
 * On Start, makes a State_Decide for this GameObject's Unit the first state.
 */
using WelreNo;
using WelreNo.FSM.MoveAndAttackState;
using UnityEngine;

public class MoveAndAttackStateMachine : WelreNo.FSM.StateMachine
{
    private void Start()
    {
        SetFirstState(new State_Decide(this, GetComponent<Unit>()));
    }
}
