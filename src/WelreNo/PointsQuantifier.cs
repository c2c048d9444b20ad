/*
 * Tracks a unit's current points against a filtered maximum and regenerates them on each update.
 * Start must run before Update, Add, Set or Reset, because those methods read the unit's filters
 * through the unit field that Start assigns. The maximum and the regeneration rate pass through
 * UnitFilters on every read, so stat filters change the ceiling without rewriting maxValue.
 */
using UnityEngine;

namespace WelreNo
{
	[System.Serializable]
	public class PointsQuantifier
	{
		private Unit unit;
		public int index;
		public StatModifier maxValue;
		public float value;
		public StatModifier regenValue;
		public bool affectedByAttack;
		public bool critical;

		public PointsQuantifier (int i, float mV = 0f, float v = 0f, float rV = 0f, bool aBA = false, bool c = false)
		{
			index = i;
			maxValue = new StatModifier (0, Constants.maxPQValue, mV);
			value = v;
			regenValue = new StatModifier (Constants.minPQRegen, Constants.maxPQRegen, rV);
			affectedByAttack = aBA;
			critical = c;
		}

		public void Start(Unit u)
		{
			maxValue.Invalidate();
			regenValue.Invalidate();
			unit = u;
		}

		public void Update()
		{
			// The filtered regeneration rate is scaled by frame time.
			Add (unit.filters.OnDefendPQRegen ((float)this.regenValue) * GameManager.deltaTime);
		}

		/// <summary>
		/// Clamps the value to the range 0 to max and returns the amount beyond either bound as a
		/// positive number. With max 100 and value 90, Add(25) leaves 100 and returns 15; with
		/// value 10, Add(-25) leaves 0 and returns 15.
		/// </summary>
		public float Add(float v)
		{
			
			float max = unit.filters.OnDefendPQMaxValue((float)this.maxValue);
			value += v;
			if (value > max)
			{
				v = value-max;
				value = max;
				return v;
			}
			else if (value < 0)
			{
				v = -value;
				value = 0;
				return v;
			}
			return 0f;
		}

		public void Set(float v)
		{
			float max = unit.filters.OnDefendPQMaxValue((float)this.maxValue);
			if (v > max)
				value = max;
			else if (v < 0)
				value = 0;
			else
				value = v;
		}

		public void Reset()
		{
			value = unit.filters.OnDefendPQMaxValue((float)this.maxValue);
		}
	}
}
