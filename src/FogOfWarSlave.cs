using UnityEngine;
using WelreNo;

[ExecuteInEditMode]
[RequireComponent(typeof(Unit))]
public class FogOfWarSlave : MonoBehaviour {
	public Unit unit { get; private set; }
	private Vector3 lastPos;
	FogOfWarMaster fowm;
	void Start()
	{
		// Registers with the first master found. Its list exists only after the master's Awake,
		// hence the null check.
		fowm = (FogOfWarMaster)FindObjectOfType(typeof(FogOfWarMaster));
		unit = GetComponent<Unit>();
		if (fowm!=null && fowm.slaves!=null)
			fowm.slaves.Add(this);
		lastPos = transform.position;
	}
	
	void LateUpdate()
	{
		// Any movement flags the master for a redraw.
		if (fowm!=null && transform.position!=lastPos)
		{
			fowm.update = true;
			lastPos = transform.position;
		}
	}
	
	void OnDestroy()
	{
		// Leaves the master's list, so the master no longer draws where this unit was.
		if (fowm!=null && fowm.slaves!=null)
			fowm.slaves.Remove(this);
	}
}
