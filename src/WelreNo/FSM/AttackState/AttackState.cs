/*
 * Drives a unit through nested states on a WelreNo StateMachine; these states turn the unit but
 * never move it. A state opens a child with state_change_son, swaps itself out with
 * state_change_me and ends with state_kill_me, and its parent reacts in OnChildLeaved, usually by
 * deciding again. State_Decide reads the first order: an attack order with a target leads to
 * State_Order_Attack, and anything else leads to State_Order_Idle. Idle hands over to
 * State_AutoAttack when a target is in reach, and every attack first opens a
 * State_Action_RotateAttack child to face the target.
 */
using UnityEngine;
using System;
using WelreNo.FSM;

namespace WelreNo.FSM.AttackState{
	public class AttackState : State
	{
		protected Unit unit;
		
		public AttackState(StateMachine curSM,Unit curUB ) : base(curSM)
		{
			this.unit = curUB;
		}
	}

	public class State_Decide : AttackState {

		public State_Decide(StateMachine curSM, Unit curUB) : base(curSM, curUB) {}

		public override void OnEnter ()
		{
			ChooseWhatToDo();
		}
		
		public override void OnChildLeaved ()
		{
			ChooseWhatToDo ();
		}
		
		public override bool OnNewOrder ()
		{
			ChooseWhatToDo();
			return true;
		}

		/// <summary>
		/// Only orders[0] is read. An empty list, or any order that is not an attack with a target,
		/// falls back to idling. This runs on entry, whenever a child ends and on each new order,
		/// so the subtree is rebuilt every time.
		/// </summary>
		private void ChooseWhatToDo()
		{
			Order o = null;
			if(unit.orders.Count != 0){
				o = unit.orders[0];
			}
			if(o == null)
				sm.state_change_son(this, new State_Order_Idle(sm, unit));
			else if(o.type == Order.Type.Attack && o.target != null)
				sm.state_change_son(this, new State_Order_Attack(sm, unit));
			else
				sm.state_change_son(this, new State_Order_Idle(sm, unit));
		}
	}

	public class State_Order_Idle : AttackState
	{

		private Vector3 startPosition;

		public State_Order_Idle(StateMachine curSM, Unit curUB) : base(curSM, curUB) {}

		/// <summary>
		/// The position at entry anchors the auto-attack leash below. When the idle branch ends,
		/// this state ends too, so Decide chooses again with a fresh anchor.
		/// </summary>
		public override void OnEnter()
		{
			this.startPosition = this.unit.transform.position;
			this.sm.state_change_son(this, new State_Idle(this.sm, unit, startPosition));
		}

		public override void OnChildLeaved() {
			this.sm.state_kill_me(this);
		}
	}

	public class State_Idle : AttackState {

		private Vector3 startPosition;

		public State_Idle(StateMachine curSM, Unit curUB, Vector3 pos) :base(curSM, curUB) {
			this.startPosition = pos;
		}

		public override void OnUpdate(){
			Unit target = null;
			float oldDist = -1;
			foreach(Unit u2 in GameManager.Instance.units){
				// Among the candidates, the unit with the largest distanceTraveled wins. A
				// candidate is skipped unless it beats the best found so far; one that has not
				// moved yet (0) can be the first pick.
				if(u2.moveHandler.distanceTraveled <= oldDist || u2 == this.unit){
					continue;
				}
				float dist = Utility.HorizontalSqrDistance(u2.transform.position, this.unit.transform.position);
				foreach(AttackHandler ah in unit.attackHandlers){
					// Range is squared so it matches the squared horizontal distance; for
					// example, a range of 5.9 gives 34.81.
					if(ah.externalScript != null || (float)ah.range * ah.range < dist)
						continue;
					if(u2 != null && u2 != this.unit && ah.CanVirtualAttack(u2)){
						target = u2;
						oldDist = u2.moveHandler.distanceTraveled;
						break;
					}
				}
			}
			if(target != null)
				sm.state_change_me(this, new State_AutoAttack(this.sm, unit, this.startPosition, target));
		}

		public override void OnChildLeaved()
		{
			sm.state_kill_me(this);
		}
	}

	public class State_AutoAttack : AttackState {

		private Vector3 startPosition;
		private Unit target;

		public State_AutoAttack(StateMachine curSM, Unit curUB, Vector3 pos, Unit curtarget) :base(curSM, curUB) {
			this.startPosition = pos;
			this.target = curtarget;
		}

		public override void OnEnter()
		{
			takeDecision();
		}

		/// <summary>
		/// The current target is kept while any handler without an external script can still
		/// virtually attack it. Otherwise the same scan as State_Idle runs, and a hit replaces this
		/// state while keeping the original startPosition, so the leash stays where idling began.
		/// With no hit, nothing changes.
		/// </summary>
		public override void OnUpdate(){
			if(target != null){
				foreach(AttackHandler ah in unit.attackHandlers){
					if(ah.externalScript != null)
						continue;
					if(ah.CanVirtualAttack(target)){
						return;
					}
				}
			}
			Unit newtarget = null;
			float oldDist = -1;
			foreach(Unit u2 in GameManager.Instance.units){
				if(u2.moveHandler.distanceTraveled <= oldDist || u2 == this.unit){
					continue;
				}
				float dist = Utility.HorizontalSqrDistance(u2.transform.position, this.unit.transform.position);
				foreach(AttackHandler ah in unit.attackHandlers){
					if(ah.externalScript != null || (float)ah.range * ah.range < dist)
						continue;
					if(u2 != null && u2 != this.unit && ah.CanVirtualAttack(u2)){
						newtarget = u2;
						oldDist = u2.moveHandler.distanceTraveled;
						break;
					}
				}
			}
			if(newtarget != null)
				sm.state_change_me(this, new State_AutoAttack(this.sm, unit, this.startPosition, newtarget));
		}

		public override void OnChildLeaved()
		{
			this.takeDecision();
		}

		/// <summary>
		/// The leash test runs per handler in order, even for ones with an external script, using
		/// that handler's filtered range. range*range*4 is (2*range)^2, so a range of 5 ends the
		/// state once the target is more than 10 units from startPosition. The first handler
		/// without an external script that passes opens the attack, and this reruns whenever that
		/// attack ends.
		/// </summary>
		private void takeDecision(){
			foreach(AttackHandler ah in unit.attackHandlers){
				float range = unit.filters.OnAttackRange(ah.range);
				if(this.target == null || (this.startPosition - this.target.transform.position).sqrMagnitude > (range * range) * 4){
					this.sm.state_kill_me(this);
					break;
				}
				else if(ah.externalScript == null){
					this.sm.state_change_son(this, new State_Action_Attack(this.sm, unit, this.target, ah));
					break;
				}
			}
		}
	}
	/****************************/
	/*		Action States		*/
	/****************************/
	public class State_Action_RotateAttack : AttackState {

		private AttackHandler ah;
		private Unit target;
		
		public State_Action_RotateAttack(StateMachine curSM, Unit curUB, Unit curtarget, 
			AttackHandler ah) :base(curSM, curUB) {
			this.target = curtarget;
			this.ah = ah;
		}
		
		/// <summary>
		/// Turns toward the target by at most lateralAcceleration*deltaTime degrees per update,
		/// then ends once it has snapped onto the target (or the angle is zero).
		/// </summary>
		public override void OnUpdate(){
			if(target == null){
				sm.state_kill_me(this);
				return;
			}
			float angle = this.ah.GetHorizontalAngleFor(this.target);
			if(angle != 0){
				// The turn step is lateralAcceleration*deltaTime degrees. With 180 and 0.02 the
				// step is 3.6: an angle of 10 turns 3.6 this update, while an angle of -2 fits
				// within one step, turns the full -2 and ends.
				float ang = unit.moveHandler.lateralAcceleration * GameManager.deltaTime;
				if(angle >= 0 && ang >= angle || angle < 0 && ang >= -angle){
					unit.transform.Rotate(0,angle,0);
					// Turned onto the target: a rounding error may leave a tiny angle, so the turn ends here.
					sm.state_kill_me(this);
				}
				else{
					//turn to target
					if(angle < 0)
						ang = -ang;
					unit.transform.Rotate(0,ang,0);
				}
			}else{
				sm.state_kill_me(this);
			}
		}
	}
	public class State_Action_Attack : AttackState {

		private AttackHandler ah;
		private Unit target;

		public State_Action_Attack(StateMachine curSM, Unit curUB, Unit curtarget, 
			AttackHandler ah) :base(curSM, curUB) {
			this.ah = ah;
			this.target = curtarget;
		}

		public override void OnEnter()
		{
			this.sm.state_change_son(this, new State_Action_RotateAttack(this.sm, unit, target, 
				ah));
		}

		/// <summary>
		/// Attack is called each update while CanStartAttack holds. Once the target is gone or
		/// cannot be started on, this state ends and the parent decides whether to open another.
		/// </summary>
		public override void OnUpdate(){
			if(target == null || ( !ah.CanStartAttack(target))){
				sm.state_kill_me(this);
			}
			else{
				ah.Attack(target);
			}
		}
	}
	public class State_Order_Attack : AttackState
	{

		private Order currentOrder;
		private Unit target;
		private AttackHandler attackHandler;
		
		public State_Order_Attack(StateMachine curSM, Unit curUB) : base(curSM, curUB) {}

		public override void OnEnter()
		{
			// State_Decide creates this state only when orders[0] is an attack with a target.
			// GetComponent can still yield no Unit, and TakeDecision then drops the order.
			this.currentOrder = unit.orders[0];
			if(this.currentOrder.target != null){
				this.target = this.currentOrder.target.GetComponent<Unit>();
			}
			if(this.target != null){
				this.attackHandler = unit.GetFirstAttackHandlerFor(this.target);
			}
			TakeDecision();
		}

		public override void OnChildLeaved() {
			TakeDecision();
		}

		/// <summary>
		/// If no handler can physically attack the target, the order is dropped as when the target
		/// is gone: this machine cannot move to reach it.
		/// </summary>
		private void TakeDecision(){
			if(this.target == null){
				unit.RemoveOrder(false);
				this.sm.state_kill_me(this);
			}
			else if((this.attackHandler != null && this.attackHandler.CanPhysicallyAttack(target))){
				this.sm.state_change_son(this, new State_Attack(sm, unit, this.target,
					this.attackHandler));
			}
			else{
				unit.RemoveOrder(false);
				this.sm.state_kill_me(this);
			}
		}
	}
	public class State_Attack : AttackState {

		private AttackHandler ah;
		private Unit target;

		public State_Attack(StateMachine curSM, Unit curUB, Unit target, AttackHandler ah) :base(curSM, curUB) {
			this.ah = ah;
			this.target = target;
		}

		public override void OnEnter()
		{
			TakeDecision();
		}

		public override void OnChildLeaved()
		{
			TakeDecision();
		}

		/// <summary>
		/// Opens one State_Action_Attack per decision and checks again when it ends, so attacks run
		/// back to back until the target is gone or out of physical reach.
		/// </summary>
		private void TakeDecision(){
			if(this.target == null || !this.ah.CanPhysicallyAttack(this.target)){
				this.sm.state_kill_me(this);
			}else{
				this.sm.state_change_son(this, new State_Action_Attack(this.sm, unit, this.target,
					this.ah));
			}
		}
	}
}
