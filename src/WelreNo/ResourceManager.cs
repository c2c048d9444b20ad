/*
 * Named store of resource amounts, with one float slot for each resource registered on the
 * GameManager singleton.
 */
using UnityEngine;

namespace WelreNo
{
	[System.Serializable]
	public class ResourceManager 
	{
		public string name;
		[ListResource]
		public float[] resources;

		public ResourceManager(string _name)
		{
			GameManager manager = Singleton<GameManager>.Instance;
			name = _name;
			// The array is sized at construction, so resources added to the manager later have no
			// slot here.
			resources = new float[manager.resources.Count];
		}
	}
}
