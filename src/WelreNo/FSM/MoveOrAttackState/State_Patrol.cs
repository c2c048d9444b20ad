/*
 * Moves a unit back and forth between its position on entry and its first order's position. It
 * breaks off to auto-attack the nearest target found by any attack handler without an external
 * script. Whenever a child state leaves, the two ends are swapped and a new move starts toward the
 * other end.
 */
using UnityEngine;
using WelreNo;
using WelreNo.FSM;

namespace WelreNo.FSM.MoveOrAttackState
{
	public class State_Patrol : MoveOrAttackState
	{
		private Vector3 origin;
		private Vector3 direction;
		// Set while an attack child runs, so that it is not replaced every frame.
		private bool engaged;

		public State_Patrol (StateMachine curSM, Unit curUB) : base(curSM, curUB) {}	

		public override void OnEnter ()
		{
			origin = unit.transform.position;
			direction = unit.orders[0].position;
			this.sm.state_change_son(this, new State_Action_Move(this.sm, unit, direction));
		}
		
		public override void OnChildLeaved()
		{
			engaged = false;
			// Swapping origin and direction makes the next move head back toward the end the unit
			// came from.
			SwapDirection();
			sm.state_change_son(this, new State_Action_Move(sm, unit, direction));
		}
		
		public override void OnUpdate ()
		{
			foreach(AttackHandler attacker in unit.attackHandlers)
			{
				if(attacker.externalScript != null)
				{
					continue;
				}
				
				// Only the first handler that yields a target other than the unit itself starts an
				// attack.
				Unit target = attacker.GetNearestTarget();
				
				if(target != null
				&& target != unit && !engaged)
				{
					engaged = true;
					sm.state_change_son(this, new State_AutoAttack(sm, unit, unit.transform.position, target));
	
					break;
				}
			}
		}
		
		private void SwapDirection()
		{
			float temp = origin.x;
			origin.x = direction.x;
			direction.x = temp;
			
			temp = origin.y;
			origin.y = direction.y;
			direction.y = temp;
			
			temp = origin.z;
			origin.z = direction.z;
			direction.z = temp;
		}
    }
}
