/*
 * Extends the same nested-state scheme with movement through the unit's NavMeshAgent. State_Decide
 * dispatches on the first order's type, and each order state ends once its work is done so that
 * Decide picks again. A move order runs Order_Move, then State_Move, then State_Action_Move, which
 * fires at targets it can shoot along the way. Attack and trigger orders chase with
 * State_Action_FollowToSee until the action is possible, then act. Follow states change the shared
 * agent's destination, and Follow also changes stoppingDistance, restoring it in OnLeave.
 */
using UnityEngine;
using System;
using WelreNo.FSM;

namespace WelreNo.FSM.MoveAndAttackState{
	public class MoveAndAttackState : State
	{
		
		public Unit unit;
		
		public MoveAndAttackState(StateMachine curSM,Unit curUB ) : base(curSM)
		{
			this.unit = curUB;
		}
	}
	public class State_Decide : MoveAndAttackState
	{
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
		/// Only orders[0] is considered. Move, Stop, Hold and Patrol orders need no target, while
		/// Attack, Action and Follow orders need one. An empty list, an unmatched type or a missing
		/// target falls back to idling.
		/// </summary>
		private void ChooseWhatToDo()
		{
			Order o = null;
			if(unit.orders.Count != 0){
				o = unit.orders[0];
			}
			if(o == null)
				sm.state_change_son(this, new State_Order_Idle(sm, unit));
			else if(o.type == Order.Type.Move)
				sm.state_change_son(this, new State_Order_Move(sm, unit));
			else if(o.type == Order.Type.Attack && o.target != null)
				sm.state_change_son(this, new State_Order_Attack(sm, unit));
			else if(o.type == Order.Type.Action && o.target != null)
				sm.state_change_son(this, new State_Order_TriggerAction(sm, unit));
			else if(o.type == Order.Type.Follow && o.target != null){
				// The follow stop distance is the smaller horizontal side of the target's renderer
				// bounds. For example, a 2 by 4 footprint gives 2.
				float dist = Mathf.Min(o.target.GetComponentInChildren<Renderer>().bounds.size.x, o.target.GetComponentInChildren<Renderer>().bounds.size.z);
				sm.state_change_son(this, new State_Action_Follow(sm, unit, o.target.GetComponent<Unit>(), dist));
			}else if(o.type == Order.Type.Stop)
				sm.state_change_son(this, new State_Order_Stop(sm, unit));
			else if(o.type == Order.Type.Hold)
				sm.state_change_son(this, new State_Order_Hold(sm, unit));
			else if(o.type == Order.Type.Patrol)
				sm.state_change_son(this, new State_Order_Patrol(sm, unit));
			else
				sm.state_change_son(this, new State_Order_Idle(sm, unit));
		}
	}
	public class State_Order_Idle : MoveAndAttackState
	{
		
		private Vector3 startPosition;
		
		public State_Order_Idle(StateMachine curSM, Unit curUB) : base(curSM, curUB) {}
		
		public override void OnEnter()
		{
			this.startPosition = this.unit.transform.position;
			this.sm.state_change_son(this, new State_Idle(this.sm, unit, startPosition));
		}
		
		public override void OnChildLeaved() {
			this.sm.state_kill_me(this);
		}
	}
	
	public class State_Idle : MoveAndAttackState {
		
		private Vector3 startPosition;
		
		public State_Idle(StateMachine curSM, Unit curUB, Vector3 pos) :base(curSM, curUB) {
			this.startPosition = pos;
		}
		
		/// <summary>
		/// Opens an empty State_Action_Idle child while OnUpdate scans for targets. If that child
		/// ever ends, this state ends too.
		/// </summary>
		public override void OnEnter()
		{
			this.sm.state_change_son(this, new State_Action_Idle(this.sm, unit));
			
		}
		public override void OnUpdate(){
			Unit target = null;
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
	
	public class State_AutoAttack : MoveAndAttackState {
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
		/// The target is kept while any handler without an external script can virtually attack it.
		/// Otherwise a rescan replaces this state and keeps startPosition as the anchor.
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
		/// Unlike the attack-only machine, this leash is one filtered range. With a range of 5 the
		/// limit is 25 squared, so a target more than 5 units from startPosition ends the state.
		/// The test also runs for handlers with an external script, using their range.
		/// </summary>
		private void takeDecision(){
			foreach(AttackHandler ah in unit.attackHandlers){
				float range = unit.filters.OnAttackRange(ah.range);
				if(this.target == null || (this.startPosition - this.target.transform.position).sqrMagnitude > range * range){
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
	
	public class State_MoveBack : MoveAndAttackState {
		
		private Vector3 startPosition;
		
		private NavMeshAgent nma;
		
		public State_MoveBack(StateMachine curSM, Unit curUB, Vector3 position) : base(curSM, curUB) {
			this.startPosition = position;
			this.nma = this.unit.GetComponent<NavMeshAgent>();
		}
		
		public override void OnEnter()
		{
			takeDecision();
		}
		
		/// <summary>
		/// On each update, any handler without an external script whose nearest target lies within
		/// twice the filtered range of startPosition interrupts the walk back with an auto-attack.
		/// </summary>
		public override void OnUpdate(){
			foreach(AttackHandler ah in unit.attackHandlers){
				if(ah.externalScript != null)
					continue;
				float range = unit.filters.OnAttackRange(ah.range);
				Unit nearest = ah.GetNearestTarget();
				if(nearest != null && (this.startPosition - nearest.transform.position).sqrMagnitude < (range * range) * 4){
					this.sm.state_change_me(this, new State_AutoAttack(this.sm, unit, this.startPosition, nearest));
					return;
				}
			}
		}
		
		public override void OnChildLeaved()
		{
			this.takeDecision();
		}
		
		/// <summary>
		/// Arrival means either the computed path's destination lies within 1 unit of the start and
		/// less than 0.1 remains, or the unit itself is within 1 unit of the start. Both tests
		/// compare squared lengths against 1.
		/// </summary>
		private bool checkArrived(){
			if (!nma.pathPending)
			{
				if ((nma.destination - startPosition).sqrMagnitude < 1 && nma.remainingDistance < 0.1)
				{
					return true;
				}
			}
			return (unit.transform.position - this.startPosition).sqrMagnitude < 1;
		}
		
		/// <summary>
		/// Only the first handler without an external script decides, because of the break at the
		/// end. It either attacks a nearby target, ends on arrival, or opens a move back to
		/// startPosition, and this reruns whenever that move ends.
		/// </summary>
		private void takeDecision(){
			foreach(AttackHandler ah in unit.attackHandlers){
				if(ah.externalScript != null)
					continue;
				float range = unit.filters.OnAttackRange(ah.range);
				Unit nearest = ah.GetNearestTarget();
				if(nearest != null && (this.startPosition - nearest.transform.position).sqrMagnitude < (range * range) * 4){
					this.sm.state_change_me(this, new State_AutoAttack(this.sm, unit, this.startPosition, nearest));
					return;
				}
				if(this.checkArrived()){
					this.sm.state_kill_me(this);
				}
				else{
					this.sm.state_change_son(this, new State_Action_Move(this.sm, unit, this.startPosition));
				}
				break;
			}
		}
	}
	public class State_Action_RotateAttack : MoveAndAttackState {
		
		private AttackHandler ah;
		private Unit target;
		
		public State_Action_RotateAttack(StateMachine curSM, Unit curUB, Unit curtarget, 
			AttackHandler ah) :base(curSM, curUB) {
			this.target = curtarget;
			this.ah = ah;
		}
		
		public override void OnUpdate(){
			if(target == null){
				sm.state_kill_me(this);
				return;
			}
			float angle = this.ah.GetHorizontalAngleFor(this.target);
			if(angle != 0){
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
	public class State_Action_Attack : MoveAndAttackState {
		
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
		
		public override void OnUpdate(){
			if(target == null || ( !ah.CanStartAttack(target))){
				sm.state_kill_me(this);
			}
			else{
				ah.Attack(target);
			}
		}
	}
	public class State_Action_Follow : MoveAndAttackState {
		protected Unit target;
		protected NavMeshAgent nma;
		protected float dist;
		
		protected float olddist;
		
		protected Vector3 oldPos;
		
		public State_Action_Follow(StateMachine curSM, Unit curUB, Unit curtarget, 
			float curdist) :base(curSM, curUB) {
			this.dist = curdist;
			this.target = curtarget;
			if(target != null){
				this.oldPos = this.target.transform.position;
			}
		}
		
		/// <summary>
		/// The agent's stoppingDistance is saved before it is replaced and is put back in OnLeave.
		/// The target must be set on entry.
		/// </summary>
		public override void OnEnter() {
			nma = this.unit.GetComponent<NavMeshAgent>();
			olddist = nma.stoppingDistance;
			nma.stoppingDistance = dist;
			
			nma.SetDestination( target.transform.position );
		}
		/// <summary>
		/// The path is recomputed only when the target has moved more than 1 unit since the last
		/// destination, not on every update.
		/// </summary>
		public override void OnUpdate(){
			if(target == null || (nma.pathPending == false && nma.remainingDistance < 0.1f)){
				sm.state_kill_me(this);
				return;
			}
			if((target.transform.position - oldPos).sqrMagnitude > 1){
				oldPos = target.transform.position;
				nma.SetDestination( target.transform.position );
			}
		}
		
		public override void OnLeave() {
			nma.stoppingDistance = olddist;
			nma.Stop();
		}
	}
	
	// follow unit while you do not see him
	public class State_Action_FollowToSee : MoveAndAttackState {
		protected Unit target;
		protected NavMeshAgent nma;
		protected float dist;
		
		protected Vector3 oldPos;
		
		public State_Action_FollowToSee(StateMachine curSM, Unit curUB, Unit curtarget, 
			float curdist) :base(curSM, curUB) {
			// The distance is squared once here to match sqrMagnitude below; for example, 9.9
			// becomes 98.01.
			this.dist = curdist * curdist;
			this.target = curtarget;
			if(target != null){
				this.oldPos = this.target.transform.position;
			}
		}
		
		public override void OnEnter() {
			Vector3 pos = target.transform.position;
			nma = this.unit.GetComponent<NavMeshAgent>();
			pos.y = 0;
			nma.SetDestination( pos );
		}
		/// <summary>
		/// &amp;&amp; binds tighter than ||, so the last exit needs the target both within the
		/// distance and visible. Losing the target or reaching the path's end ends the state on its
		/// own.
		/// </summary>
		public override void OnUpdate(){
			if(target == null || (nma.pathPending == false && nma.remainingDistance < 0.1f) || 
				(unit.transform.position - this.target.transform.position).sqrMagnitude < dist &&
				this.unit.CanSeeTarget(this.target)){
				sm.state_kill_me(this);
				return;
			}
			if((target.transform.position - oldPos).sqrMagnitude > 1){
				oldPos = target.transform.position;
				nma.SetDestination( target.transform.position );
			}
		}
		
		public override void OnLeave() {
			nma.Stop();
		}
	}
	
	
	/*********************************/
	/*			Action				 */
	/*		Idle 					 */
	/*********************************/
	public class State_Action_Idle : MoveAndAttackState {
		public State_Action_Idle(StateMachine curSM, Unit curUB) : base(curSM, curUB) {}
	}
	public class State_Order_Move : MoveAndAttackState {
		
		private Order currentOrder;
		
		private NavMeshAgent nma;
		
		public State_Order_Move(StateMachine curSM, Unit curUB) : base(curSM, curUB) {}
		
		public override void OnEnter()
		{
			nma = unit.GetComponent<NavMeshAgent>();
			this.currentOrder = unit.orders[0];
			TakeDecision();
		}
		public override void OnChildLeaved() {
			TakeDecision();
		}

		private bool checkArrived(){
			if (!nma.pathPending)
			{
				if ((nma.destination - currentOrder.position).sqrMagnitude < 1 && nma.remainingDistance < 0.1)
				{
					return true;
				}
			}
			return (unit.transform.position - this.currentOrder.position).sqrMagnitude < 1;
		}
		
		/// <summary>
		/// The order captured on entry is removed only if it is still first in the list, so an
		/// order that replaced it in the meantime is left alone.
		/// </summary>
		private void TakeDecision(){
			if(checkArrived()){
				if(this.currentOrder == this.unit.orders[0]){
					this.unit.RemoveOrder(false);
				}
				this.sm.state_kill_me(this);
			}
			else{
				this.sm.state_change_son(this, new State_Move(this.sm, unit, this.currentOrder.position));
			}
		}
	}
	public class State_Move : MoveAndAttackState {
		
		private Vector3 direction;
		
		private NavMeshAgent nma;
		
		public State_Move(StateMachine curSM, Unit curUB, Vector3 pos) : base(curSM, curUB) {
			this.direction = pos;
		}
		
		public override void OnEnter()
		{
			nma = unit.GetComponent<NavMeshAgent>();
			TakeDecision();
		}
		
		public override void OnChildLeaved() {
			TakeDecision();
		}

		private bool checkArrived(){
			if (!nma.pathPending)
			{
				if ((nma.destination - direction).sqrMagnitude < 1 && nma.remainingDistance < 0.1)
				{
					return true;
				}
			}
			return (unit.transform.position - this.direction).sqrMagnitude < 1;
		}
		
		/// <summary>
		/// Opens one State_Action_Move toward the point and checks arrival again each time it ends.
		/// </summary>
		private void TakeDecision(){
			if(this.checkArrived()){
				this.sm.state_kill_me(this);
			}
			else{
				this.sm.state_change_son(this, new State_Action_Move(this.sm, unit, this.direction));
			}
		}
	}
	public class  State_Action_Move : MoveAndAttackState {
		
		private NavMeshAgent nma;
		
		private Vector3 direction;
		
		private Unit target;
		private AttackHandler attackHandler;
		public State_Action_Move(StateMachine curSM, Unit curUB, Vector3 pos) : base(curSM, curUB) {
			this.direction = pos;
		}
		
		public override void OnEnter(){
			nma = unit.GetComponent<NavMeshAgent>();
			nma.SetDestination( this.direction );
		}

		
		/// <summary>
		/// A target is searched for only while none is held. The first handler whose nearest
		/// shootable target it can start attacking on locks both the target and the handler. While
		/// the lock holds and attacking is possible, the unit attacks and skips the arrival check.
		/// The lock is kept otherwise, and a new search happens only once the target reads as null.
		/// </summary>
		public override void OnUpdate(){
			if(this.target == null){
				foreach(AttackHandler ah in this.unit.attackHandlers){
					target = ah.GetNearestShootableTarget();
					if(target != null && ah.CanStartAttack(target)){
						this.attackHandler = ah;
						break;
					}
					else
						target = null;
				}
			}
			if(this.target != null && this.attackHandler.CanStartAttack(target)){
				this.attackHandler.Attack(target);
				return;
			}
			// Arrival is checked only while the agent is enabled and its path is ready.
			if(nma.enabled && nma.pathPending == false && nma.remainingDistance < 0.1f){
				sm.state_kill_me(this);
			}
		}
		
		public override void OnLeave() {
			nma.Stop();
		}
	}
	public class State_Order_Attack : MoveAndAttackState
	{
		
		private Order currentOrder;
		private Unit target;
		private AttackHandler attackHandler;
		
		public State_Order_Attack(StateMachine curSM, Unit curUB) : base(curSM, curUB) {}

		public override void OnEnter()
		{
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
		/// The order is dropped when the target, the handler or virtual reach is missing. With
		/// physical reach the unit attacks; otherwise it follows until it is in reach and can see
		/// the target, then decides again when the follow ends.
		/// </summary>
		private void TakeDecision(){
			if(this.target == null || this.attackHandler == null || !this.attackHandler.CanVirtualAttack(this.target)){
				unit.RemoveOrder(false);
				this.sm.state_kill_me(this);
			}
			else if((this.attackHandler != null && this.attackHandler.CanPhysicallyAttack(target))){
				this.sm.state_change_son(this, new State_Attack(sm, unit, this.target,
					this.attackHandler));
			}else{
				// The follow distance is 0.99 of the filtered range; for example, a range of 10
				// gives 9.9.
				this.sm.state_change_son(this, new State_Action_FollowToSee(this.sm, unit, 
					this.target, 
					this.unit.filters.OnAttackRange(this.attackHandler.range) * 0.99f));
			}
		}
	}
	public class State_Attack : MoveAndAttackState {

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
		/// This state ends when either reach is lost, and the order state above then decides
		/// whether to follow again or to drop the order.
		/// </summary>
		private void TakeDecision(){
			if(this.target == null || !this.ah.CanVirtualAttack(this.target)){
				this.sm.state_kill_me(this);
			}else if(!this.ah.CanPhysicallyAttack(this.target)){
				this.sm.state_kill_me(this);
			}else{
				this.sm.state_change_son(this, new State_Action_Attack(this.sm, unit, this.target,
					this.ah));
			}
		}
	}
	public class State_Order_TriggerAction : MoveAndAttackState
	{
		
		private Order currentOrder;
		private Trigger action;
		
		public State_Order_TriggerAction(StateMachine curSM, Unit curUB) : base(curSM, curUB) {}
		
		public override void OnEnter()
		{
			this.currentOrder = unit.orders[0];
			this.action = this.currentOrder.target.GetComponent<Trigger>();
			
			TakeDecision();
		}
		
		public override void OnChildLeaved() {
			TakeDecision();
		}

		/// <summary>
		/// The order is dropped when its target carries no Trigger. Otherwise the trigger runs if
		/// CanAction allows it, or the unit follows the trigger's Unit to within its range and
		/// decides again.
		/// </summary>
		private void TakeDecision(){
			if(this.action == null){
				unit.RemoveOrder(false);
				this.sm.state_kill_me(this);
			}
			else if(this.action.CanAction(this.unit)){
				this.sm.state_change_son(this, new State_TriggerAction(this.sm, this.unit, this.action));
			}
			else{
				this.sm.state_change_son(this, new State_Action_FollowToSee(this.sm, this.unit, 
					this.action.GetComponent<Unit>(), 
					this.action.range));
			}
		}
	}
}
