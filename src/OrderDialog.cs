/*
 * Plays a voice line when the unit gets a move, attack or patrol order. It plays only if the unit
 * is first in selection group 0, so a group order gets one reply, and other order types stay
 * silent.
 */
using UnityEngine;
using WelreNo;

[RequireComponent(typeof(Unit))]
public class OrderDialog : MonoBehaviour
{
	public AudioRandomizer attackAudioRandomizer;
	public AudioRandomizer moveAudioRandomizer;
	public AudioRandomizer patrolAudioRandomizer;
	
	GameManager gm;
	Unit unit;
	
	void Start()
	{
		gm = GameManager.Instance;
		unit = GetComponent<Unit>();
		unit.hooks.onOrderDelegate += OnOrder;
	}
	
	void OnDestroy()
	{
		unit.hooks.onOrderDelegate -= OnOrder;
	}

	void OnOrder(Order o)
	{
		if(gm.selectionsUnits[0].Count > 0 && gm.selectionsUnits[0][0] == unit)
		{
			if(o.type == Order.Type.Move)
			{
				moveAudioRandomizer.TryPlay();
			}
			else if(o.type == Order.Type.Attack)
			{
				attackAudioRandomizer.TryPlay();
			}
			else if(o.type == Order.Type.Patrol)
			{
				patrolAudioRandomizer.TryPlay();
			}
		}
	}
}
