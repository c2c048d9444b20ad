/*
 * Serializable resource definition holding a name and two textures.
 */
using UnityEngine;

namespace WelreNo
{
	[System.Serializable]
	public class Resource 
	{
		public string name;
		public Texture2D icon;
		public Texture2D texture;

		public Resource(string _name)
		{
			name = _name;
		}
	}
	
}
