using System;

namespace WelreNo
{
    /// <summary>
    /// A unit state of GameManager.states; state masks (Unit.states) use the bit of its index in
    /// that list. Not to be mixed up with WelreNo.FSM.State, a state of a state machine.
    /// </summary>
    [Serializable]
    public class State
    {
    }
}
