/*
 * Base defence for a unit: holds armor and the tag bits that attackers test, and drives a list of
 * point pools. Awake starts each pool for the unit; LateUpdate first calls the unit's OnDeath for
 * any critical pool at or below zero, then updates every pool, so death is judged on values from
 * before this frame's update. Subclasses implement the DefendFrom overloads.
 */
using UnityEngine;
using System.Collections.Generic;
using CloudSystem;

namespace WelreNo
{
	[RequireComponent(typeof(Unit))]
	public abstract class DefendHandler : MonoBehaviour {


        /// <summary>
        /// Binds to displayName below despite the comments in between.
        /// </summary>
        [RangeString(Constants.minNameLength, Constants.maxNameLength)]

		// DESIGN-TIME
		public string displayName;
		public StatModifier armor;
		[CustomSettingFlags(CustomSetting.Tag)]
		public int tags;
		public TagInteractor tagInteractor;
		public List<PointsQuantifier> pointsQuantifiers;	// Need to do it this way to be serializable
															// (List<IPointsQuantifier> doesn't work on inspector)

		// RUN-TIME
		public GameManager gameManager{ get; private set; }
		public Unit unit{ get; private set; }
		public float damageReduction{ get; protected set; }

		void Reset()
		{
			gameManager = GameManager.Instance;
			unit = GetComponent<Unit>();

            armor = new StatModifier(Constants.minArmor, Constants.maxArmor);
            armor.Set(gameManager.defendHandlerDefaultSettings.defendHandlerArmor);
            tags = gameManager.defendHandlerDefaultSettings.defendHandlerTags;
            tagInteractor = new TagInteractor("Resistances", -100, 100);
		}
		
		void Awake()
		{
			gameManager = GameManager.Instance;
			unit = GetComponent<Unit>();

			if(tagInteractor == null)
				tagInteractor = new TagInteractor("Resistances", -100, 100);

			// Pools start in Awake, before any Start or LateUpdate runs here.
			foreach(PointsQuantifier pq in pointsQuantifiers)
				pq.Start(unit);
		}
		
		void Start()
		{
			armor.Invalidate();
		}

		void LateUpdate()
		{
			foreach(PointsQuantifier pq in pointsQuantifiers)
			{
				if(pq.critical && pq.value <= 0)
				{
					unit.OnDeath();
				}
			}

			foreach(PointsQuantifier pq in pointsQuantifiers)
			{
				pq.Update();
			}
		}

		public void ResetPointsQuantifiers()
		{
			foreach(PointsQuantifier pq in pointsQuantifiers)
				pq.Reset();
		}

		public abstract void DefendFrom(Unit u);
        public abstract float DefendFrom(Unit u, float damage);
        public abstract float DefendFrom(Unit u, float damage, bool pur);
	}
}
