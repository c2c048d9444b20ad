/*
 * Abstract state owned by a StateMachine and named after its runtime type. Subclasses override the
 * enter, leave and update hooks and the event handlers, which return false by default, plus the
 * child notifications.
 */
using UnityEngine;

namespace WelreNo.FSM {
[System.Serializable]
public abstract class State {

	public State( StateMachine cursm  ) {
		// GetType gives the concrete subclass, so name is the subclass name.
		name = GetType().Name;
		sm = cursm;
	}
	public StateMachine sm  {get; private set;}

	public string name;

	public virtual void OnEnter () {}

	public virtual void OnLeave () {}

	public virtual void OnUpdate () {}

	public virtual bool OnNewOrder() { return false;}

	public virtual bool OnAttacked() {return false;}

	public virtual bool OnMouvementFinished() {return false;}

	public virtual void OnChildLeaved() {}

	public virtual void OnChildChanged() {}

}
}
