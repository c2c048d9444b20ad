/*
 * Base weapon for a unit. Update counts the cooldown down, frees the shared lock bits when it
 * expires, and rebuilds a nearest-first list of units that pass CanVirtualAttack. Attack takes the
 * lock, starts the cooldown, plays the fire animation and calls _Attack once, or once per
 * delayedOutput entry; subclasses override _Attack to produce the output. Awake caches references,
 * and Start creates the list and fills ammo.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using CloudSystem;

namespace WelreNo
{
	[RequireComponent(typeof(Unit))]
	public abstract class AttackHandler : MonoBehaviour {
		
        /// <summary>
        /// This attribute binds to displayName below; the comments in between don't detach it.
        /// </summary>
        [RangeString(Constants.minNameLength, Constants.maxNameLength)]

		// DESIGN-TIME
		public string displayName;
		public StatModifier damage;
		public StatModifier cooldown;
		[Tooltip("-1 = Infinite")]
		public byte maxAmmoTooltip;			// Not used, just for Tooltip
		public StatModifier maxAmmo;
		public StatModifier range;
		public StatModifier angle;
		/// <summary>
		/// Seconds waited before each successive output, cumulatively: {0.1, 0.2} fires at 0.1 s
		/// and 0.3 s. Empty fires once, immediately.
		/// </summary>
		public float[] delayedOutput;
		public Transform outputPosition;
		public GameObject outputObject;    // Laser Prefab, Projectile Prefab, etc.

		/// <summary>
		/// A target with any of these state bits set is rejected.
		/// </summary>
		[CustomSettingFlags(CustomSetting.State)]
		public int blockedByAnyTargetStates;
		/// <summary>
		/// A target must carry every one of these tag bits; zero accepts any.
		/// </summary>
		[CustomSettingFlags(CustomSetting.Tag)]
		public int requireAllTargetTags;
		[CustomSettingFlags(CustomSetting.Tag)]
		public int attackTags;
		public TagInteractor tagInterator;

		public LockMaskConnector lockMaskConnector;
		public AudioRandomizer audioRandomizer;

		// RUN-TIME
		public GameManager gameManager{ get; private set; }
		public Unit unit{ get; private set; }
		protected List<Unit> targetsInRange;
		protected float cooldownRemaining;
		public int ammo{ get; set; }
		public ExternalUseAttackHandler externalScript{ get; set; }

		/// <summary>
		/// Editor defaults take bounds from Constants and values from the game manager's default
		/// settings, which must exist.
		/// </summary>
		void Reset()
		{
			gameManager = GameManager.Instance;
			unit = gameObject.GetComponent<Unit>();

            range = new StatModifier(0, Constants.maxRange);
            range.Set(gameManager.attackHandlerDefaultSettings.attackHandlerRange);
            angle = new StatModifier(0, Constants.maxAngle);
            angle.Set(gameManager.attackHandlerDefaultSettings.attackHandlerAngle);
			damage = new StatModifier(Constants.minDamage, Constants.maxDamage);
			damage.Set(gameManager.attackHandlerDefaultSettings.attackHandlerDamage);
			cooldown = new StatModifier(Constants.minCooldown, Constants.maxCooldown);
			cooldown.Set(gameManager.attackHandlerDefaultSettings.attackHandlerCooldown);
			maxAmmo = new StatModifier(-1, Constants.maxAmmo, -1);
			maxAmmo.Set(gameManager.attackHandlerDefaultSettings.attackHandlerMaxAmmo);

			blockedByAnyTargetStates = gameManager.attackHandlerDefaultSettings.attackHandlerBlockedByAnyTargetStates;
			requireAllTargetTags = gameManager.attackHandlerDefaultSettings.attackHandlerRequireAllTargetTags;
			attackTags = gameManager.attackHandlerDefaultSettings.attackHandlerAttackTags;

			tagInterator = new TagInteractor("Offenses", -100, 100);
		}
		
		/// <summary>
		/// Properties with private setters aren't serialized, so references are fetched again at
		/// run time.
		/// </summary>
		void Awake()
		{
			gameManager = GameManager.Instance;
			unit = gameObject.GetComponent<Unit>();

			if(tagInterator == null)
				tagInterator = new TagInteractor("Offenses", -100, 100);
		}
		
		protected virtual void Start()
		{
			targetsInRange = new List<Unit>();

			range.Invalidate();
			damage.Invalidate();
			cooldown.Invalidate();
			ammo = maxAmmo;
		}

		public bool CanStartAttack(Unit u)
		{
			return (CanAttackNow() && CanVirtualAttack(u) && CanPhysicallyAttack(u));
		}
		
		public bool CanAttackNow()
		{
			// This handler's own held bits also block it, so it stays unavailable until Update
			// unlocks them.
			return (cooldownRemaining <= 0 && 
				(lockMaskConnector.lockMask == null || lockMaskConnector.lockMask.Available(lockMaskConnector.mask)));
		}
		
		public virtual bool CanPhysicallyAttack(Unit u)
        {
			Vector3 targetPos = u.transform.position;
			// Aims at mid-height of the target mesh, measured from outputPosition rather than from
			// the unit centre.
			targetPos.y += u.meshSize.y / 2;

            Vector3 v = targetPos - outputPosition.position;
			// Squared so no square root is needed: a filtered range of 10 compares against 100.
			float r = unit.filters.OnAttackRange(range);
			r *= r;
            if(v.sqrMagnitude > r)
                return false;

			float a = GetHorizontalAngleFor(u);
			// angle is a half-width: with 30, targets from -30 to 30 degrees pass.
			if(a > angle || a < -angle)
				return false;
			
			return true;
        }

		public float GetHorizontalAngleFor(Unit target)
		{
			// Measured on the XZ plane from the unit centre, so height never affects the angle.
			Vector2 tofrom = new Vector2(
				target.transform.position.x - transform.position.x,
				target.transform.position.z - transform.position.z
				);
			Vector2 forward = new Vector2(transform.forward.x, transform.forward.z);

			return Utility.RelativeAngle(forward, tofrom, Vector3.up);
		}

		public virtual bool CanVirtualAttack(Unit u)
		{
			// The tag test needs every required bit, e.g. required 0110 with tags 0111 passes but
			// 0101 fails; the state test rejects any shared bit.
			return (u.gameObject.activeSelf &&
				(ammo == -1 || ammo > 0) &&
				((requireAllTargetTags & u.defendHandler.tags) == requireAllTargetTags) &&
				((blockedByAnyTargetStates & u.states) == 0) &&
				gameManager.GetTeam(unit.team).IsAllied(u.team) == false);
		}
		
		public void Attack(Unit u)
		{
			// A lock held elsewhere skips the attack without starting the cooldown.
			if(lockMaskConnector.lockMask != null && lockMaskConnector.lockMask.Lock(lockMaskConnector.mask) == false)
                return;

			// The cooldown starts with the attack, so the lock is released even when no shot goes
			// out; the subclasses restart it from the filtered value as they fire.
			cooldownRemaining = cooldown;

			if(unit.animator != null)
				unit.animator.animation.Play("Fire");
			
			if(delayedOutput.Length > 0)
			{
				// Cancels a running sequence, so a new attack restarts the delay list instead of
				// overlapping it.
				StopCoroutine("DelayedAttack");
				StartCoroutine("DelayedAttack", u);
			}
			else
				_Attack(u);
		}
		
		IEnumerator DelayedAttack(Unit u)
		{
			foreach(float delay in delayedOutput)
			{
				yield return new WaitForSeconds(delay);

				// Destroyed units compare equal to null in Unity, which ends the sequence early.
				if(u == null)
					break;
				
				_Attack(u);
			}

			yield break;
		}
		
		protected virtual void _Attack(Unit u)
		{
		}

		public virtual float GetDamage(DefendHandler dh)
		{
			return unit.filters.OnAttackDamage(damage);
		}
		
		void Update()
		{
			if(cooldownRemaining > 0)
			{
				cooldownRemaining -= GameManager.deltaTime;
				if(cooldownRemaining <= 0 && lockMaskConnector.lockMask != null)
				{
					if(lockMaskConnector.lockMask.Unlock(lockMaskConnector.mask) == false)
					{
						Debug.LogError("LockMask has unlocked an unlocked mask.\nLocation: " + Utility.SceneTrace(gameObject, " -> ") + " -> " + this);
					}
				}
			}
			
			// The sphere is centred on the unit and uses the unfiltered range. The list is rebuilt
			// every frame, nearest first, and the exact range and cone checks happen later.
			Collider[] cols = Physics.OverlapSphere(unit.transform.position, range);
			targetsInRange.Clear();
			foreach(Collider col in cols)
			{
				Unit enemy = col.GetComponent<Unit>();
				if(enemy != null && enemy != unit && CanVirtualAttack(enemy))
					targetsInRange.Add(enemy);
			}
			targetsInRange.Sort((a, b) => (a.transform.position - unit.transform.position).sqrMagnitude.CompareTo((b.transform.position - unit.transform.position).sqrMagnitude));
		}

		public Unit GetNearestTarget()
		{
			return (targetsInRange.Count > 0) ? targetsInRange[0] : null;
		}

		public Unit GetNearestShootableTarget()
		{
			// Rechecks cached units because their state or ammo may change after Update; range and
			// angle are not checked.
			foreach(Unit u in targetsInRange)
			{
				if(u != null && CanVirtualAttack(u) == true)
					return u;
			}

			return null;
		}

		/// <summary>
		/// Pairs an optional LockMask with the bits this handler claims; a null lockMask turns
		/// locking off.
		/// </summary>
		[Serializable]
		public class LockMaskConnector{
			public LockMask lockMask;
			[EnumMaskField]
			public LockMaskBit mask;
		}
	}
}
