/*
 * Holds one spawn callback and invokes it with the SpawnManager when it is set; with no handler,
 * OnSpawn does nothing.
 */
using UnityEngine;

namespace WelreNo
{
	public class SpawnManagerHooks : Plugin 
	{
		public spawnManagerHook onSpawnDelegate;

		public void OnSpawn(SpawnManager sm)
		{
			if (onSpawnDelegate != null)
				onSpawnDelegate(sm);
		}
	}
}
