/*
 * Serializable pair of an index and a StatModifier built from 0, Constants.maxPQValue and v, which
 * defaults to 0.
 */
using UnityEngine;

namespace WelreNo {
	[System.Serializable]
	public class ConstPointsQuantifier  {
		public int index;
		public StatModifier value;

		public ConstPointsQuantifier(int i, float v = 0)
		{
			index = i;
			value = new StatModifier( 0, Constants.maxPQValue,v );
		}
	}

}
