/*
 * Holds states for trigger actions and for stop, hold and patrol orders, each built on
 * MoveAndAttackState and driving one Unit through the StateMachine passed in. Parents start
 * children with state_change_son and decide again in OnChildLeaved, leaf states act in OnUpdate
 * and end with state_kill_me, and scanning states swap themselves out with state_change_me. Hold
 * and patrol states read unit.attackHandlers, skip any handler that has an externalScript, and
 * turn to attack states when a target shows up.
 */
using UnityEngine;
using WelreNo.FSM;

namespace WelreNo.FSM.MoveAndAttackState
{
    /// <summary>
    /// Keeps starting a fresh State_Action_TriggerAction while the trigger exists; each time a
    /// child ends the check runs again, and a missing trigger ends this state.
    /// </summary>
    public class State_TriggerAction : MoveAndAttackState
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
    /// Fires the trigger on the unit in every update where CanAction allows it. It ends only when
    /// the trigger is gone, so while CanAction is false it just waits.
    /// </summary>
    public class State_Action_TriggerAction : MoveAndAttackState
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
    /// Stops the move handler on entry, then on its first update ends itself and drops the order
    /// with RemoveOrder(true).
    /// </summary>
    public class State_Order_Stop : MoveAndAttackState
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

    public class State_Order_Hold : MoveAndAttackState
    {
        private Order currentOrder;
        private Trigger action;

        public State_Order_Hold(StateMachine curSM, Unit curUB)
            : base(curSM, curUB)
        {
        }

        public override void OnEnter()
        {
            // Movement is stopped before the current position is handed to State_Hold as its
            // anchor.
            unit.moveHandler.Stop();
            sm.state_change_son(this, new State_Hold(sm, unit, unit.transform.position));
        }
    }

    /// <summary>
    /// Holds at startPosition. On each update, the first handler without an externalScript that has
    /// a shootable target other than the unit itself makes this state replace itself with
    /// State_Hold_AutoAttack at the same anchor.
    /// </summary>
    public class State_Hold : MoveAndAttackState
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

        public override void OnChildLeaved()
        {
            sm.state_kill_me(this);
        }
    }

    public class State_Action_Hold : MoveAndAttackState
    {
        public State_Action_Hold(StateMachine curSM, Unit curUB)
            : base(curSM, curUB)
        {

        }
    }

    /// <summary>
    /// Attacks from the hold anchor and has no move-back step. On each update, the first handler
    /// that can start an attack on the target gets a State_Action_Attack child; otherwise a new
    /// target closer than twice the attack range to startPosition replaces this state.
    /// </summary>
    public class State_Hold_AutoAttack : MoveAndAttackState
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

                // A running attack is left alone, and the break also keeps later handlers from
                // looking for a different target during this update.
                if (target != null && AH.CanStartAttack(target))
                {
                    if (!attacking)
                        sm.state_change_son(this, new State_Action_Attack(sm, unit, target, AH));
                    attacking = true;
                    break;
                }

                // A shootable target comes first. The nearest target is used only when there is
                // none and the current target is missing or cannot be virtually attacked.
                t = AH.GetNearestShootableTarget();
                if (t == null)
                {
                    if (target == null || !AH.CanVirtualAttack(target))
                    {
                        t = AH.GetNearestTarget();
                    }
                }

                range = unit.filters.OnAttackRange(AH.range);

                // Range is squared so the test below compares squared distances. With a filtered
                // range of 5, range becomes 25 and range * 4 is 100, so a target counts only when
                // it is under 10 units from startPosition.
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
            attacking = false;
        }
    }

    public class State_Order_Patrol : MoveAndAttackState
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

    /// <summary>
    /// Walks back and forth between where it started and the first order's position, one
    /// State_Action_Move per leg, and breaks off into State_AutoAttack when a handler reports a
    /// target. unit.orders must not be empty on entry.
    /// </summary>
    public class State_Patrol : MoveAndAttackState
    {
        private Vector3 origin;
        private Vector3 direction;
        // Set while an attack child runs, so that it is not replaced every frame.
        private bool engaged;

        public State_Patrol(StateMachine curSM, Unit curUB)
            : base(curSM, curUB)
        {
        }

        public override void OnEnter()
        {
            origin = unit.transform.position;
            direction = unit.orders[0].position;
            sm.state_change_son(this, new State_Action_Move(sm, unit, direction));
        }

        /// <summary>
        /// Any child ending, the attack child included, clears engaged and flips the leg, so a unit
        /// that fights on its way to B then heads back toward A.
        /// </summary>
        public override void OnChildLeaved()
        {
            engaged = false;
            SwapDirection();
            sm.state_change_son(this, new State_Action_Move(sm, unit, direction));
        }

        public override void OnUpdate()
        {
            foreach (AttackHandler AH in unit.attackHandlers)
            {
                if (AH.externalScript != null)
                    continue;

                Unit target = AH.GetNearestTarget();

                // engaged stops a second State_AutoAttack from starting while one runs. The attack
                // is anchored at the current position, not at either patrol end.
                if (target != null && target != unit && !engaged)
                {
                    engaged = true;
                    sm.state_change_son(this, new State_AutoAttack(sm, unit, unit.transform.position, target));
                    break;
                }
            }
        }

        /// <summary>
        /// Swaps the two ends: origin A and direction B become origin B and direction A.
        /// </summary>
        private void SwapDirection()
        {
            Vector3 previousOrigin = origin;
            origin = direction;
            direction = previousOrigin;
        }
    }
}
