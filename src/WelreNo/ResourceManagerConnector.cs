/*
 * Links a unit's GameObject to one of the GameManager's resource managers, selected by an
 * inspector index and resolved in Start.
 */
using UnityEngine;

namespace WelreNo
{
	[RequireComponent(typeof(Unit))]
	public class ResourceManagerConnector : MonoBehaviour 
	{
		[ResourceManagerConnector]
		public int resourceManagerIndex;

		public ResourceManager resourceManager{get;private set;}

		void Start()
		{
			GameManager manager = Singleton<GameManager>.Instance;
			// resourceManager stays null until Start runs, and an index outside the list throws.
			resourceManager = manager.resourceManagers[resourceManagerIndex];
		}
	}
}
