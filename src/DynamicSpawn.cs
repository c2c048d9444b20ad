using UnityEngine;
using WelreNo;

[RequireComponent(typeof(SpawnManager))]
public class DynamicSpawn : MonoBehaviour {
	public float quota;
	[CustomSettingAttribute(CustomSetting.Characteristic)]
	public int characteristic;
	public int threshold;
	public GameObject[] gameObjects;
	
	SpawnManager spawnManager;
	
	void Start()
	{
		spawnManager = GetComponent<SpawnManager>();
		// A new salve is generated on every spawn.
		spawnManager.hooks.onSpawnDelegate += Generate;
	}
	
	void Generate(SpawnManager sm)
	{
		// Example: quota 100 and threshold 10 give tr 10 and maxTr 110. Units are then added until
		// the total cost reaches at least 90.
		float tr=(threshold*quota)/100;
		float maxTr=quota + tr;
		float totalCost=0;
		int id = 0;
		int escape = 50;
		
		// With an empty pool the previous salve is left untouched, because the clear below is not
		// reached.
		if(gameObjects.Length == 0)
			return;
		
		//the user initial characteristic is not used with the GameObjects
		//we must substract user's GameObject at this point
		tr=quota - tr;
	
		// Only the first salve is refilled. Every pool object must carry MetaData.
		sm.salves[0].units.Clear();
		while(totalCost<tr) {
			// random selection
			id = Random.Range(0, gameObjects.Length);
			totalCost +=gameObjects[id].GetComponent<MetaData>().characteristics[characteristic];
			
			//check if "quota threshold" is reached
			if(totalCost>maxTr) {
				totalCost -=gameObjects[id].GetComponent<MetaData>().characteristics[characteristic];
				// if random CharacterStat is too great, then find a proper one
				int possible = Possible(maxTr-totalCost);
				// No pool object fits the remaining room. A random chosen unit is removed and its
				// cost refunded. The escape budget of 50 counts over the whole call.
				while(possible==-2) {	// whatever the way, there's not any suitable GameObject 
					if(sm.salves[0].units.Count == 0 || escape==0)
						throw new System.Exception("Generate dynamic salve impossible. " + escape + " try remaining.");
					
					// step back and retry
					id=Random.Range(0, sm.salves[0].units.Count);
					totalCost -=sm.salves[0].units[id].GetComponent<MetaData>().characteristics[characteristic];
					sm.salves[0].units.RemoveAt(id);
					possible=Possible(maxTr-totalCost);
					escape--;
				}
				
				if(possible != -1)
				{
					// if possible is -1, GameObjects with CharacteristicStat less than maxTr-totalCost are available but there are not unique
					// so the GameObject found is not suitable, we retry another random selection, with the same max
					id = possible;
					totalCost +=gameObjects[possible].GetComponent<MetaData>().characteristics[characteristic];
				} else {
					// The random pick was already refunded, so it is dropped and another is drawn.
					continue; // go to next iteration
				}
			}
			sm.salves[0].units.Add(gameObjects[id]);
		}
	}
	
	/// <summary>
	/// Returns -2 when no pool object costs at most max, its index when only one does, otherwise -1.
	/// </summary>
	int Possible(float max)
	{
		int ret=-2;
		int i=0;
		foreach(GameObject g in gameObjects) {
			if(g.GetComponent<MetaData>().characteristics[characteristic] <= max) {
				if(ret != -2)
				{
					return -1;
				}
				ret = i;
			}
			i++;
		}
		return ret;
	}
}
