/*
 * Serializable named characteristic with an optional icon texture; the constructor sets only the
 * name.
 */
using UnityEngine;

namespace WelreNo {
	[System.Serializable]
	public class Characteristic {

		public Characteristic(string _name)
		{
			name = _name;
		}

		public string name;
		public Texture2D icon;
	}
}
