using UnityEngine;

public class BuildingRessources : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
	
	}

    void Captured()
    {
        GetComponent<IncomesOverTime>().enabled = true;
    }

}
