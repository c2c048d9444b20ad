/*
 * Base movement for a unit, driving an optional NavMeshAgent. Start copies the speed stats into
 * the agent, FixedUpdate adds up distance travelled, and LateUpdate chooses the Walk or Idle
 * animation and stops the agent while the unit has a blocking state, resuming it once the state
 * clears. Without an agent, the agent and animation steps are skipped.
 */
using UnityEngine;

namespace WelreNo
{
	[RequireComponent(typeof(Unit))]
	public abstract class MoveHandler : MonoBehaviour {

		// DESIGN-TIME
        [RangeString(Constants.minNameLength, Constants.maxNameLength)]
		public string displayName;
		public StatModifier speed;
		public StatModifier acceleration;
		public StatModifier lateralAcceleration;
		public float collisionRadius;
		public int maskLayerMove;
		[CustomSettingFlags(CustomSetting.State)]
		public int blockedByAnyStates;

		// RUN-TIME
		public GameManager gameManager{  get; private set; }
		public Unit unit{ get; private set; }
		public float distanceTraveled{ get; private set; }

		private NavMeshAgent nma;
		/// <summary>
		/// Set when LateUpdate stops the agent, so Resume fires only on the first unblocked frame,
		/// not every frame.
		/// </summary>
		private bool blocked;

		
		/// <summary>
		/// Editor defaults come from the game manager's move settings.
		/// </summary>
		void Reset()
		{
			gameManager = GameManager.Instance;
			unit = gameObject.GetComponent<Unit>();

            speed = new StatModifier(0, Constants.maxSpeed);
            speed.Set(gameManager.moveHandlerDefaultSettings.moveHandlerSpeed);
            acceleration = new StatModifier(0, Constants.maxAcceleration);
            acceleration.Set(gameManager.moveHandlerDefaultSettings.moveHandlerAcceleration);
            lateralAcceleration = new StatModifier(0, Constants.maxLateralAcceleration);
            lateralAcceleration.Set(gameManager.moveHandlerDefaultSettings.moveHandlerLateralAcceleration);
            collisionRadius = gameManager.moveHandlerDefaultSettings.moveHandlerCollisionRadius;
            maskLayerMove = gameManager.moveHandlerDefaultSettings.moveHandlerMaskLayerMove;
            blockedByAnyStates = gameManager.moveHandlerDefaultSettings.moveHandlerBlockedByAnyStates;
		}

		void Awake()
		{
			gameManager = GameManager.Instance;
			unit = gameObject.GetComponent<Unit>();
		}

		void Start()
		{
			nma = GetComponent<NavMeshAgent>();
			blocked = false;
			// Later stat changes reach the agent only through another UpdateAgent call.
			UpdateAgent();
		}

		void FixedUpdate()
		{
			if(nma != null)
				distanceTraveled += nma.velocity.magnitude * Time.deltaTime;
		}

		void LateUpdate()
		{
			if(nma != null)
			{
				if(unit.animator != null)
				{
					if(nma.velocity != Vector3.zero)
					{
						if(!unit.animator.animation.IsPlaying("Walk"))
							unit.animator.animation.CrossFade("Walk");
					}
					else
					{
						if(!unit.animator.animation.IsPlaying("Idle"))
							unit.animator.animation.CrossFade("Idle");
					}
				}
				
				// Checked after the animation choice, so the Idle crossfade below replaces any
				// Walk started this frame.
				if((blockedByAnyStates & unit.states) != 0)
				{
					blocked = true;
					nma.Stop(true);
					if(unit.animator != null && !unit.animator.animation.IsPlaying("Idle"))
						unit.animator.animation.CrossFade("Idle");
					return;
				}
				
				if(blocked == true)
				{
					blocked = false;
					nma.Resume();
				}
			}
		}

		public void Stop()
		{
			// Clears the path, unlike Pause, which keeps it for Resume.
			if(nma != null)
				nma.ResetPath();
		}

		public void Pause()
		{
			if(nma != null)
				nma.Stop(true);
		}

		public void Resume()
		{
			if(nma != null)
				nma.Resume();
		}

		public void UpdateAgent()
		{
			if(nma != null)
			{
				nma.speed = speed;
				nma.acceleration = acceleration;
				// Lateral acceleration drives the agent's turning speed.
				nma.angularSpeed = lateralAcceleration;
				nma.radius = collisionRadius;
			}
		}

		public abstract bool CanMove(float x, float y);
	}
}
