using UnityEngine;

[RequireComponent(typeof(WelreNo.ResourceManagerConnector))]
public class IncomesOverTime : MonoBehaviour {
	public float interval;
	
	[ListResource]
	public float[] incomesPerInterval;
	
	float lastTime=0;
	WelreNo.ResourceManager rm;
	
	void Start()
	{
		rm = GetComponent<WelreNo.ResourceManagerConnector>().resourceManager;
		lastTime = WelreNo.GameManager.time;
	}
	
	void Update()
	{
		// Pays at most once per frame, from the time it was first enabled. An interval of 0 pays
		// every frame.
		if(lastTime < WelreNo.GameManager.time) {
			for(int i=0;i < incomesPerInterval.Length;++i) {
				rm.resources[i] += incomesPerInterval[i];
			}
			lastTime += interval;
		}
	}
}

public class IncomesOverTimeCapture : IncomesOverTime {
	void Captured()
	{
		// While disabled, Update pays nothing.
		enabled = true;
	}
}
