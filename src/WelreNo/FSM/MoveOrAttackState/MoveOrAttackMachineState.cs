/*
 * Turns a unit's order queue into behaviour through a tree of states. State_Decide reads
 * unit.orders[0] and starts one order state, which starts children down to leaf actions that drive
 * the NavMeshAgent, rotate the unit, attack or fire a trigger. Children end with state_kill_me and
 * their parent decides again in OnChildLeaved, while scanning states swap themselves out with
 * state_change_me. Idle and hold states watch each attack handler that has no externalScript and
 * become auto-attack states tied to a start position at twice the filtered attack range. Move,
 * attack and trigger order states drop their order with unit.RemoveOrder once done or unable to
 * act.
 */
using UnityEngine;
using WelreNo.FSM;
using WelreNo.FSM.MoveOrAttackState;

namespace WelreNo.FSM.MoveOrAttackState
{
    /// <summary>
    /// Base for every state here. sm comes through the State constructor, and unit is the Unit the
    /// state reads, moves and attacks with.
    /// </summary>
    public class MoveOrAttackState : State
    {
        protected Unit unit;

        public MoveOrAttackState(StateMachine curSM, Unit curUB)
            : base(curSM)
        {
            unit = curUB;
        }
    }

    /// <summary>
    /// Root state. On entry, whenever a child ends, and when a new order arrives, it picks one
    /// child from the head of the order queue.
    /// </summary>
    public class State_Decide : MoveOrAttackState
    {
        public State_Decide(StateMachine curSM, Unit curUB)
            : base(curSM, curUB)
        {

        }

        public override void OnEnter()
        {
            ChooseWhatToDo();
        }

        public override void OnChildLeaved()
        {
            ChooseWhatToDo();
        }

        public override bool OnNewOrder()
        {
            ChooseWhatToDo();
            return true;
        }

        /// <summary>
        /// The first matching branch wins. Attack, Action and Follow orders need a target, and one
        /// without a target falls through every later test to the final else. An Attack order whose
        /// target is null therefore gives State_Order_Idle, just as an empty queue does.
        /// </summary>
        private void ChooseWhatToDo()
        {
            Order order = null;

            if (unit.orders.Count != 0)
                order = unit.orders[0];

            if (order == null)
            {
                sm.state_change_son(this, new State_Order_Idle(sm, unit));
            }
            else if (order.type == Order.Type.Move)
            {
                sm.state_change_son(this, new State_Order_Move(sm, unit));
            }
            else if (order.type == Order.Type.Attack && order.target != null)
            {
                sm.state_change_son(this, new State_Order_Attack(sm, unit));
            }
            else if (order.type == Order.Type.Action && order.target != null)
            {
                sm.state_change_son(this, new State_Order_TriggerAction(sm, unit));
            }
			else if (order.type == Order.Type.Follow && order.target != null)
			{
				// The follow distance is the smaller horizontal size of the first Renderer under
				// the target: bounds 2 wide and 4 deep give a stop 2 units away. The target needs
				// a Renderer among its children and a Unit component.
				float dist = Mathf.Min(order.target.GetComponentInChildren<Renderer>().bounds.size.x, order.target.GetComponentInChildren<Renderer>().bounds.size.z);
				sm.state_change_son(this, new State_Action_Follow(sm, unit, order.target.GetComponent<Unit>(), dist));
			}
            else if (order.type == Order.Type.Stop)
            {
                sm.state_change_son(this, new State_Order_Stop(sm, unit));
            }
            else if (order.type == Order.Type.Hold)
            {
                sm.state_change_son(this, new State_Order_Hold(sm, unit));
            }
            else if (order.type == Order.Type.Patrol)
            {
                sm.state_change_son(this, new State_Order_Patrol(sm, unit));
            }
            else
            {
                sm.state_change_son(this, new State_Order_Idle(sm, unit));
            }
        }
    }

    
    /// <summary>
    /// Fixes the idle anchor at the position held on entry and ends when its State_Idle child ends,
    /// after which State_Decide chooses again.
    /// </summary>
    public class State_Order_Idle : MoveOrAttackState
    {
        private Vector3 startPosition;
        public State_Order_Idle(StateMachine curSM, Unit curUB)
            : base(curSM, curUB)
        {
        }

        public override void OnEnter()
        {
            startPosition = unit.transform.position;
            sm.state_change_son(this, new State_Idle(sm, unit, startPosition));
        }

        public override void OnChildLeaved()
        {
            sm.state_kill_me(this);
        }
    }

    /// <summary>
    /// Waits at startPosition. On each update, the first handler without an externalScript whose
    /// nearest target is another unit replaces this state with State_AutoAttack at the same anchor.
    /// Unlike State_Hold, it takes any nearest target, not only a shootable one.
    /// </summary>
    public class State_Idle : MoveOrAttackState
    {
        private Vector3 startPosition;

        public State_Idle(StateMachine curSM, Unit curUB, Vector3 pos)
            : base(curSM, curUB)
        {
            startPosition = pos;
        }

        public override void OnEnter()
        {
            sm.state_change_son(this, new State_Action_Idle(sm, unit));
        }

        public override void OnUpdate()
        {
            foreach (AttackHandler AH in unit.attackHandlers)
            {
                if (AH.externalScript != null)
                    continue;

                Unit target = AH.GetNearestTarget();

                if (target != null && target != unit)
                {
                    sm.state_change_me(this, new State_AutoAttack(sm, unit, startPosition, target));
                    break;
                }
            }
        }

        public override void OnChildLeaved()
        {
            sm.state_kill_me(this);
        }
    }

    public class State_Action_Idle : MoveOrAttackState
    {
        public State_Action_Idle(StateMachine curSM, Unit curUB)
            : base(curSM, curUB)
        {

        }
    }
    
    /// <summary>
    /// Chases and fights the target while tied to startPosition. Once the target is gone or more
    /// than twice the filtered attack range from that point, the state turns into State_MoveBack;
    /// with a range of 5 that limit is 10 units.
    /// </summary>
    public class State_AutoAttack : MoveOrAttackState
    {
        private Vector3 startPosition;
        private Unit target;

        public State_AutoAttack(StateMachine curSM, Unit curUB, Vector3 pos, Unit curtarget)
            : base(curSM, curUB)
        {
            startPosition = pos;
            target = curtarget;
        }

        public override void OnEnter()
        {
            takeDecision();
        }

        public override void OnUpdate()
        {
            Unit t;
            float range;

            foreach (AttackHandler AH in unit.attackHandlers)
            {
                if (AH.externalScript != null)
                    continue;

                // A shootable target comes first. Otherwise the nearest target is used when there
                // is no current target or it cannot be virtually attacked; t stays null when
                // neither applies.
                t = AH.GetNearestShootableTarget();
                if (t == null)
                {
                    if (target == null || !AH.CanVirtualAttack(target))
                    {
                        t = AH.GetNearestTarget();
                    }
                }

                range = unit.filters.OnAttackRange(AH.range);

                // range now holds its square, so range * 4 is the square of twice the range, and
                // comparing sqrMagnitude with it tests against 2 × range without a square root.
                range *= range;

                // A different candidate near enough to the anchor restarts this state on that
                // candidate, and return skips the distance check for the old target.
                if (t != null && t != target)
                {
                    if ((startPosition - t.transform.position).sqrMagnitude < range * 4)
                    {
                        Debug.Log("AutoAttack");
                        sm.state_change_me(this, new State_AutoAttack(sm, unit, startPosition, t));
                        return;
                    }
                }

                // This check runs per handler, so the first handler whose doubled range the target
                // exceeds sends the unit back.
                if (target == null || (startPosition - target.transform.position).sqrMagnitude > range * 4)
                {
                    sm.state_change_me(this, new State_MoveBack(sm, unit, startPosition));
                    break;
                }
            }
        }

        public override void OnChildLeaved()
        {
            takeDecision();
        }

        /// <summary>
        /// Picks one child for the target, trying handlers in order, and here the distance test
        /// also covers handlers that have an externalScript. A ready, physically able handler gives
        /// State_Action_Attack. A target within plain range gives State_Action_RotateAttack. A
        /// handler unable to physically attack gives State_Action_FollowToSee at 0.99 of the range.
        /// Otherwise the next handler is tried, and when none matches no child starts.
        /// </summary>
        private void takeDecision()
        {
            float range;

            foreach (AttackHandler AH in unit.attackHandlers)
            {
                range = unit.filters.OnAttackRange(AH.range);

                if (target == null || (startPosition - target.transform.position).sqrMagnitude > range * range * 4)
                {
                    sm.state_change_me(this, new State_MoveBack(sm, unit, startPosition));
                    break;
                }
                bool ableAttack = AH.CanAttackNow();
                bool ableAttackPhysEnv = AH.CanPhysicallyAttack(target);

                if (AH.externalScript == null && ableAttack && ableAttackPhysEnv)
                {
                    sm.state_change_son(this, new State_Action_Attack(sm, unit, target, AH));
                    break;
                }
                else if ((unit.transform.position - target.transform.position).sqrMagnitude <= range * range)
                {
                    sm.state_change_son(this, new State_Action_RotateAttack(sm, unit, target, AH));
                    break;
                }
                else if (!ableAttackPhysEnv)
                {
                    // The factor 0.99 sets the follow's stop radius just inside the range: 5 gives
                    // 4.95, which State_Action_FollowToSee squares to about 24.5.
                    sm.state_change_son(this, new State_Action_FollowToSee(sm, unit, target, range * 0.99f));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Walks the unit back to startPosition with State_Action_Move children. It gives way to
    /// State_AutoAttack whenever a handler's nearest target comes within twice the filtered range
    /// of that position.
    /// </summary>
    public class State_MoveBack : MoveOrAttackState
    {
        private Vector3 startPosition;
        private NavMeshAgent nma;

        public State_MoveBack(StateMachine curSM, Unit curUB, Vector3 position)
            : base(curSM, curUB)
        {
            startPosition = position;
            // The agent is fetched in the constructor, so checkArrived can already use it when
            // takeDecision runs from OnEnter.
            nma = unit.GetComponent<NavMeshAgent>();
        }

        public override void OnEnter()
        {
            takeDecision();
        }

        public override void OnUpdate()
        {
            Unit target;
            float range;

            foreach (AttackHandler AH in unit.attackHandlers)
            {
                if (AH.externalScript != null)
                    continue;

                range = unit.filters.OnAttackRange(AH.range);

                target = AH.GetNearestTarget();

                if (target != null)
                {
                    if ((startPosition - target.transform.position).sqrMagnitude < range * range * 4)
                    {
                        sm.state_change_me(this, new State_AutoAttack(sm, unit, startPosition, target));
                        break;
                    }
                }
            }
        }

        public override void OnChildLeaved()
        {
            takeDecision();
        }

        /// <summary>
        /// The unit has arrived when the agent's settled path ends near the start with under 0.1
        /// left, or when the unit itself stands near the start. Near means within about 0.71 units,
        /// since 0.5 is a squared distance.
        /// </summary>
        private bool checkArrived()
        {
            if (!(nma.pathPending))
            {
                if ((nma.destination - startPosition).sqrMagnitude < 0.5f)
                {
                    if (nma.remainingDistance < 0.1)
                    {
                        return true;
                    }
                }
            }
            return (unit.transform.position - startPosition).sqrMagnitude < 0.5f;
        }

        private void takeDecision()
        {
            Unit target;
            float range;
            
            foreach (AttackHandler AH in unit.attackHandlers)
            {
                if (AH.externalScript != null)
                    continue;

                range = unit.filters.OnAttackRange(AH.range);

                target = AH.GetNearestTarget();

                if (target != null)
                {
                    if ((startPosition - target.transform.position).sqrMagnitude < range * range * 4)
                    {
                        sm.state_change_me(this, new State_AutoAttack(sm, unit, startPosition, target));
                        // The method returns rather than breaking, so a replaced state does not go
                        // on to the arrival check and start a move child.
                        return;
                    }
                }
            }

            // Arrival ends the state. Otherwise one more move child starts, and when it ends this
            // check runs again through OnChildLeaved.
            if (checkArrived())
            {
                sm.state_kill_me(this);
            }
            else
            {
                sm.state_change_son(this, new State_Action_Move(sm, unit, startPosition));
            }
        }
    }

    /// <summary>
    /// Follows a unit with the agent and stops dist away from it. The agent's previous stopping
    /// distance is saved on entry and put back on leaving.
    /// </summary>
    public class State_Action_Follow : MoveOrAttackState
    {
        protected Unit target;
        protected NavMeshAgent nma;
        protected float dist;
        protected float olddist;
        protected Vector3 oldPos;

        public State_Action_Follow(StateMachine curSM, Unit curUB, Unit curtarget, float curdist) : base(curSM, curUB)
        {
            dist = curdist;
            target = curtarget;
			if(target != null)
				oldPos = target.transform.position;
		}

        public override void OnEnter()
        {
            nma = unit.GetComponent<NavMeshAgent>();
			olddist = nma.stoppingDistance;
			nma.stoppingDistance = dist;
			Debug.Log(target);
			// OnEnter needs a non-null target, because only OnUpdate checks for a missing one.
			nma.SetDestination(target.transform.position);
        }

        public override void OnUpdate()
        {
            // Ends when the target is gone, or when the path is computed and the agent has under
            // 0.1 of it left.
            if (target == null || (!nma.pathPending && nma.remainingDistance < 0.1f))
            {
                sm.state_kill_me(this);
            }
			// Indique uniquement que la target a beaucoup bougé
			else if ((target.transform.position - oldPos).sqrMagnitude > 1)
			{
				// oldPos is refreshed together with the destination, so the 1-unit threshold
				// (sqrMagnitude above 1) is measured from the last repath, not from the start.
				oldPos = target.transform.position;
				// Met à jour la destination
				nma.SetDestination(target.transform.position);
			}
		}

        public override void OnLeave()
        {
            // The stopping distance is restored before halting, so later moves with this agent are
            // not cut short by dist.
            nma.stoppingDistance = olddist;
			nma.Stop();
        }
    }

    /// <summary>
    /// Moves toward a target until the unit is both within dist of it and able to see it, or until
    /// the path runs out.
    /// </summary>
    public class State_Action_FollowToSee : MoveOrAttackState
    {
        protected Unit target;
        protected NavMeshAgent nma;
        protected float dist;
        protected Vector3 oldPos;

        public State_Action_FollowToSee(StateMachine curSM, Unit curUB, Unit curtarget, float curdist) : base(curSM, curUB)
        {
            // Stored squared so it can be compared with sqrMagnitude: 4.95 becomes about 24.5.
            dist = curdist * curdist;
            target = curtarget;
            if (target != null)
                oldPos = target.transform.position;
        }

        public override void OnEnter()
        {
            Vector3 p = target.transform.position;

            nma = unit.GetComponent<NavMeshAgent>();
            // The first destination is the target's position at height 0, while later repaths use
            // its full position.
            p.y = 0;
            nma.SetDestination(p);
        }

        public override void OnUpdate()
        {
            // Ends on any of three conditions: the target is gone, the path is done with under 0.1
            // left, or the unit is close enough and CanSeeTarget is true. The distance test runs
            // before the visibility call.
            if (target == null || (!nma.pathPending && nma.remainingDistance < 0.1f) || (((unit.transform.position - target.transform.position).sqrMagnitude < dist) && unit.CanSeeTarget(target)))
            {
                sm.state_kill_me(this);
            }
            // Indique uniquement que la target a beaucoup bougé
            else if ((target.transform.position - oldPos).sqrMagnitude > 1)
            {

                oldPos = target.transform.position;
                //Rebind le path
                nma.SetDestination(target.transform.position);
            }
        }

        public override void OnLeave()
        {
            // Clears the path so the agent stops walking toward the target once the state ends.
            nma.ResetPath();
        }
    }

    /// <summary>
    /// Runs move children toward the head order's position until the unit is within 1 unit of it
    /// (sqrMagnitude 1), then removes the order and ends.
    /// </summary>
    public class State_Order_Move : MoveOrAttackState
    {
        private Order currentOrder;

        public State_Order_Move(StateMachine curSM, Unit curUB)
            : base(curSM, curUB)
        {
        }

        public override void OnEnter()
        {
            // The order is captured on entry, so later changes to the queue do not redirect this
            // state.
            currentOrder = unit.orders[0];
            TakeDecision();
        }

        public override void OnChildLeaved()
        {
            TakeDecision();
        }

        private bool checkArrived()
        {
            return (unit.transform.position - currentOrder.position).sqrMagnitude < 1;
        }

        private void TakeDecision()
        {
            if (checkArrived())
            {
                // Because this is a reference check, the order is removed only while it is still
                // at the head, and a queue changed meanwhile keeps its new head.
                if (currentOrder == unit.orders[0])
                {
                    unit.RemoveOrder(false);
                }
                sm.state_kill_me(this);
            }
            else
            {
                sm.state_change_son(this, new State_Move(sm, unit, currentOrder.position));
            }
        }
    }

    /// <summary>
    /// Repeats State_Action_Move toward a point until the unit is within 1 unit of it. The child
    /// ends at 0.1 of remaining path, so if the agent stops farther than 1 unit away, another child
    /// is started.
    /// </summary>
    public class State_Move : MoveOrAttackState
    {
        private Vector3 direction;

        public State_Move(StateMachine curSM, Unit curUB, Vector3 pos)
            : base(curSM, curUB)
        {
            direction = pos;
        }

        public override void OnEnter()
        {
            TakeDecision();
        }

        public override void OnChildLeaved()
        {
            TakeDecision();
        }

        private bool checkArrived()
        {
            return (unit.transform.position - direction).sqrMagnitude < 1;
        }

        private void TakeDecision()
        {
            if (checkArrived())
            {
                sm.state_kill_me(this);
            }
            else
            {
                sm.state_change_son(this, new State_Action_Move(sm, unit, direction));
            }
        }
    }

    /// <summary>
    /// Leaf mover: it sets the agent's destination on entry and ends once the path is computed and
    /// less than 0.1 remains. While the agent is disabled, it never ends by itself.
    /// </summary>
    public class State_Action_Move : MoveOrAttackState
    {
        private Vector3 direction;
        private NavMeshAgent nma;

        public State_Action_Move(StateMachine curSM, Unit curUB, Vector3 pos)
            : base(curSM, curUB)
        {
            direction = pos;
        }

        public override void OnEnter()
        {
            nma = unit.GetComponent<NavMeshAgent>();
            nma.SetDestination(direction);
        }

        public override void OnUpdate()
        {
            if (nma.enabled)
            {
                if (!nma.pathPending && nma.remainingDistance < 0.1f)
                {
                    sm.state_kill_me(this);
                }
            }
        }

        public override void OnLeave()
        {
            nma.ResetPath();
        }
    }

    /// <summary>
    /// Resolves the ordered target as a Unit and gets the first attack handler for it. If either is
    /// missing, the order is removed and the state ends. A destroyed target compares equal to null
    /// under Unity's equality, so the order also goes when the target is destroyed, once the
    /// current child ends. Otherwise the state attacks while the target is physically attackable
    /// and closes in with State_Action_FollowToSee when it is not.
    /// </summary>
    public class State_Order_Attack : MoveOrAttackState
    {
        private Order currentOrder;
        private Unit target;
        private AttackHandler attackHandler;

        public State_Order_Attack(StateMachine curSM, Unit curUB)
            : base(curSM, curUB)
        {
        }

        public override void OnEnter()
        {
            currentOrder = unit.orders[0];
            if (currentOrder.target != null)
                target = currentOrder.target.GetComponent<Unit>();

            if (target != null)
                attackHandler = unit.GetFirstAttackHandlerFor(target);

            TakeDecision();
        }

        public override void OnChildLeaved()
        {
            TakeDecision();
        }

        private void TakeDecision()
        {
            if (target == null || attackHandler == null)
            {
                unit.RemoveOrder(false);
                sm.state_kill_me(this);
            }
            else if (attackHandler != null && attackHandler.CanPhysicallyAttack(target))
            {
                sm.state_change_son(this, new State_Attack(sm, unit, target, attackHandler));
            }
            else
            {
                sm.state_change_son(this, new State_Action_FollowToSee(sm, unit, target, unit.filters.OnAttackRange(attackHandler.range) * 0.99f));
            }
        }
    }

    /// <summary>
    /// Keeps starting State_Action_Attack while the handler can physically attack the target.
    /// </summary>
    public class State_Attack : MoveOrAttackState
    {
        private AttackHandler ah;
        private Unit target;

        public State_Attack(StateMachine curSM, Unit curUB, Unit target, AttackHandler ah)
            : base(curSM, curUB)
        {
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

        private void TakeDecision()
        {
            // Out of reach, the order's state chases the target again.
            if (target == null || !ah.CanPhysicallyAttack(target))
            {
                sm.state_kill_me(this);
            }
            else
            {
                sm.state_change_son(this, new State_Action_Attack(sm, unit, target, ah));
            }
        }
    }

    /// <summary>
    /// Turns the unit about its vertical axis toward the target, by at most lateralAcceleration *
    /// deltaTime per update, and ends once the handler's angle is within ±3.
    /// </summary>
    public class State_Action_RotateAttack : MoveOrAttackState
    {
        private AttackHandler ah;
        private Unit target;

        public State_Action_RotateAttack(StateMachine curSM, Unit curUB, Unit curtarget, AttackHandler ah)
            : base(curSM, curUB)
        {
            target = curtarget;
            this.ah = ah;
        }

        public override void OnUpdate()
        {
            if (target == null)
            {
                sm.state_kill_me(this);
                return;
            }
            float rot = ah.GetHorizontalAngleFor(target);

            if (rot < -3 || rot > 3)
            {
                float speed = ((float)unit.moveHandler.lateralAcceleration) * GameManager.deltaTime;
                // Example: rot 40 with lateralAcceleration 90 and deltaTime 0.1 gives a step of 9,
                // so the unit turns 9. At rot 5 the step covers the angle and the unit turns the
                // full 5.
                if ((rot >= 0 && speed >= rot) || (rot < 0 && speed >= -rot))
                {
                    unit.transform.Rotate(0, rot, 0);
                }
                else
                {
                    // The step takes the sign of rot, so a negative angle turns the unit the other
                    // way.
                    if (rot < 0)
                        speed = -speed;
                    unit.transform.Rotate(0, speed, 0);
                }
            }
            else
            {
                sm.state_kill_me(this);
            }
        }
    }

    /// <summary>
    /// Starts a rotate child on entry, then calls ah.Attack on each update while CanStartAttack
    /// allows it. It ends once the target is gone or can no longer be attacked.
    /// </summary>
    public class State_Action_Attack : MoveOrAttackState
    {
        private AttackHandler ah;
        private Unit target;

        public State_Action_Attack(StateMachine curSM, Unit curUB, Unit curtarget, AttackHandler ah)
            : base(curSM, curUB)
        {
            this.ah = ah;
            target = curtarget;
        }

        public override void OnEnter()
        {
            sm.state_change_son(this, new State_Action_RotateAttack(sm, unit, target, ah));
        }

        public override void OnUpdate()
        {
            if (target == null || !ah.CanStartAttack(target))
            {
                sm.state_kill_me(this);
            }
            else
            {
                ah.Attack(target);
            }
        }
    }

    /// <summary>
    /// Gets the Trigger from the ordered target, and a missing one means the order is removed. A
    /// trigger that can act now gets State_TriggerAction. Otherwise the unit follows the trigger's
    /// Unit until it is within action.range and can see it; a range of 3 gives a squared stop
    /// radius of 9.
    /// </summary>
    public class State_Order_TriggerAction : MoveOrAttackState
    {
        private Order currentOrder;
        private Trigger action;

        public State_Order_TriggerAction(StateMachine curSM, Unit curUB)
            : base(curSM, curUB)
        {
        }

        public override void OnEnter()
        {
            currentOrder = unit.orders[0];
            // State_Decide starts this state only for Action orders that have a target, so target
            // can be read here.
            action = currentOrder.target.GetComponent<Trigger>();
            TakeDecision();
        }

        public override void OnChildLeaved()
        {
            TakeDecision();
        }

        private void TakeDecision()
        {
            if (action == null)
            {
                unit.RemoveOrder(false);
                sm.state_kill_me(this);
            }
            else if (action.CanAction(unit))
            {
                sm.state_change_son(this, new State_TriggerAction(sm, unit, action));
            }
            else
            {
                sm.state_change_son(this, new State_Action_FollowToSee(sm, unit, action.GetComponent<Unit>(), action.range));
            }
        }
    }

    /// <summary>
    /// Keeps starting a new State_Action_TriggerAction while the trigger exists, and ends when it
    /// is gone.
    /// </summary>
    public class State_TriggerAction : MoveOrAttackState
    {
        private Trigger target;

        public State_TriggerAction(StateMachine curSM, Unit curUB, Trigger target)
            : base(curSM, curUB)
        {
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

        private void TakeDecision()
        {
            if (target == null)
            {
                sm.state_kill_me(this);
            }
            else
            {
                sm.state_change_son(this, new State_Action_TriggerAction(sm, unit, target));
            }
        }
    }

    /// <summary>
    /// Calls OnAction on every update where CanAction allows it. It ends only when the trigger is
    /// gone, so while CanAction is false it just waits.
    /// </summary>
    public class State_Action_TriggerAction : MoveOrAttackState
    {
        private Trigger target;

        public State_Action_TriggerAction(StateMachine curSM, Unit curUB, Trigger curtarget)
            : base(curSM, curUB)
        {
            target = curtarget;
        }

        public override void OnUpdate()
        {
            if (target == null)
            {
                sm.state_kill_me(this);
            }
            else if (target.CanAction(unit))
            {
                target.OnAction(unit);
            }
        }
    }

    /// <summary>
    /// Halts the move handler on entry, then on the first update ends and removes the order with
    /// RemoveOrder(true).
    /// </summary>
    public class State_Order_Stop : MoveOrAttackState
    {
        private Order currentOrder;
        private Trigger action;

        public State_Order_Stop(StateMachine curSM, Unit curUB)
            : base(curSM, curUB)
        {
        }

        public override void OnEnter()
        {
            unit.moveHandler.Stop();
        }

        public override void OnUpdate()
        {
            sm.state_kill_me(this);
            unit.RemoveOrder(true);
        }
    }

    public class State_Order_Hold : MoveOrAttackState
    {
        private Order currentOrder;
        private Trigger action;

        public State_Order_Hold(StateMachine curSM, Unit curUB)
            : base(curSM, curUB)
        {
        }

        public override void OnEnter()
        {
            // Movement is stopped before the current position becomes the hold anchor.
            unit.moveHandler.Stop();
            sm.state_change_son(this, new State_Hold(sm, unit, unit.transform.position));
        }
    }

    /// <summary>
    /// Stays at startPosition. On each update, the first handler without an externalScript that has
    /// a shootable target other than the unit turns this state into State_Hold_AutoAttack at the
    /// same anchor. Only shootable targets count here, unlike in State_Idle.
    /// </summary>
    public class State_Hold : MoveOrAttackState
    {
        private Vector3 startPosition;

        public State_Hold(StateMachine curSM, Unit curUB, Vector3 pos)
            : base(curSM, curUB)
        {
            startPosition = pos;
        }

        public override void OnEnter()
        {
            sm.state_change_son(this, new State_Action_Hold(sm, unit));
        }

        public override void OnUpdate()
        {
            foreach (AttackHandler AH in unit.attackHandlers)
            {
                if (AH.externalScript != null)
                    continue;

                Unit target = AH.GetNearestShootableTarget();

                if (target != null && target != unit)
                {
                    sm.state_change_me(this, new State_Hold_AutoAttack(sm, unit, startPosition, target));
                    break;
                }
            }
        }

        /// <summary>
        /// When the hold child ends, the hold ends too.
        /// </summary>
        public override void OnChildLeaved()
        {
            sm.state_kill_me(this);
        }
    }

    public class State_Action_Hold : MoveOrAttackState
    {
        public State_Action_Hold(StateMachine curSM, Unit curUB)
            : base(curSM, curUB)
        {

        }
    }

    /// <summary>
    /// Auto-attack for a holding unit, which never moves back. When a child ends and the target is
    /// gone or more than twice the filtered range from startPosition, the state ends. It has no
    /// OnEnter, so the first attack child comes from OnUpdate.
    /// </summary>
    public class State_Hold_AutoAttack : MoveOrAttackState
    {
        private Vector3 startPosition;
        private Unit target;
        // Set while an attack child runs, so that it is not replaced before it fires.
        private bool attacking;

        public State_Hold_AutoAttack(StateMachine curSM, Unit curUB, Vector3 pos, Unit curtarget)
            : base(curSM, curUB)
        {
            startPosition = pos;
            target = curtarget;
        }

        public override void OnUpdate()
        {
            Unit t;
            float range;

            foreach (AttackHandler AH in unit.attackHandlers)
            {
                if (AH.externalScript != null)
                    continue;

                // While an attack child runs, only the flag is kept, and the break also skips the
                // switch to a closer target during this update.
                if (target != null && AH.CanStartAttack(target))
                {
                    if (!attacking)
                        sm.state_change_son(this, new State_Action_Attack(sm, unit, target, AH));
                    attacking = true;
                    break;
                }

                t = AH.GetNearestShootableTarget();
                if (t == null)
                {
                    if (target == null || !AH.CanVirtualAttack(target))
                    {
                        t = AH.GetNearestTarget();
                    }
                }

                // This is the same doubled-range test as in State_AutoAttack: range 5 squares to
                // 25 and range * 4 is 100, so a new target must be under 10 units from the anchor.
                range = unit.filters.OnAttackRange(AH.range);

                range *= range;

                if (t != null && t != target)
                {
                    if ((startPosition - t.transform.position).sqrMagnitude < range * 4)
                    {
                        Debug.Log("AutoAttack");
                        sm.state_change_me(this, new State_Hold_AutoAttack(sm, unit, startPosition, t));
                        return;
                    }
                }


            }
        }

        public override void OnChildLeaved()
        {
            // The flag is cleared before takeDecision so that it can be set again when a new
            // attack child starts.
            attacking = false;
            takeDecision();
        }

        private void takeDecision()
        {
            float range;

            foreach (AttackHandler AH in unit.attackHandlers)
            {
                range = unit.filters.OnAttackRange(AH.range);

                // This distance check covers every handler, whether it has an externalScript or
                // not, and the first one whose doubled range the target exceeds ends the state.
                if (target == null || (startPosition - target.transform.position).sqrMagnitude > range * range * 4)
                {
                    sm.state_kill_me(this);
                    break;
                }
                // If no handler can start an attack now, no child starts and attacking stays
                // false, so OnUpdate tries again.
                if (AH.externalScript == null && AH.CanStartAttack(target))
                {
                    attacking = true;
                    sm.state_change_son(this, new State_Action_Attack(sm, unit, target, AH));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Starts a State_Patrol child on entry and ends when that child ends.
    /// </summary>
    public class State_Order_Patrol : MoveOrAttackState
    {
        private Order currentOrder;
        private NavMeshAgent nma;

        public State_Order_Patrol(StateMachine curSM, Unit curUB)
            : base(curSM, curUB)
        {
        }

        public override void OnEnter()
        {
            sm.state_change_son(this, new State_Patrol(sm, unit));
        }

        public override void OnChildLeaved()
        {
            sm.state_kill_me(this);
        }
    }
}
