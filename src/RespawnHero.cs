/*
 * When the unit is about to die, starts a respawn coroutine on the game manager that brings this
 * unit back at the set position after the respawn time.
 */
using UnityEngine;
using WelreNo;

[RequireComponent(typeof(Unit))]
public class RespawnHero : MonoBehaviour 
{
	public Vector3 position;
	public float respawnTime;
	public Unit unit
    {
        get;
        private set;
    }
		
	void Start() 
	{
		this.unit = this.GetComponent<Unit>();
		this.unit.hooks.onPreDeathDelegate += HookOnDeath;
	}
	
	void HookOnDeath (Unit unit)
	{
		GameManager.Instance.StartCoroutine(GameManager.Instance.Respawning(this.unit, position, respawnTime));
	}
	
}
