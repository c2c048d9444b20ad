/*
 * Static string prefixes for the icon and sound resource folders and the project's Resources asset
 * path.
 */
using UnityEngine;

namespace WelreNo {
	public static class Paths{
		public static readonly string Icons = "Icons/";
		public static readonly string Sounds = "Sounds/";
		public static readonly string Resources = "Assets/Resources/";

	}
}
