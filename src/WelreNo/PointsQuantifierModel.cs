/*
 * Serializable description of a points type: its display name and two textures, with the name set
 * on construction.
 */
using UnityEngine;

namespace WelreNo
{
	[System.Serializable]
	public class PointsQuantifierModel
	{
		public string name;
		public Texture2D icon;
		public Texture2D texture;

		public PointsQuantifierModel(string _name)
		{
			name = _name;
		}

	}
}
