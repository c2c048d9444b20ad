/*
 * Steers a NavMeshAgent toward the attack tracker's target and re-routes when the target moves. On
 * arrival it deals the attack's damage, can refund one ammo, plays its sound and destroys itself.
 * It also self-destructs when its lifetime runs out or the target is gone.
 */
using UnityEngine;
using WelreNo;

[RequireComponent(typeof(NavMeshAgent), typeof(AttackTracker))]
public class TimeHomingMissile : MonoBehaviour 
{
	public Unit target
	{
		get;
		set;
	}
	
	public float lifeTime;
	public bool reloadBack;
	
	private NavMeshAgent nma;
	private float startTime;
	private Vector3 oldTargetPos;
					
	private void Start()
	{
		AttackTracker at = GetComponent<AttackTracker>();
		
	    this.target = at.target;
	    this.nma = GetComponent<NavMeshAgent>();
	    this.nma.SetDestination(this.target.transform.position);
	    
	    this.startTime = GameManager.time;
	    this.oldTargetPos = this.target.transform.position;
	}
	
	private void Update()
	{
			
        if(GameManager.time-this.startTime>this.lifeTime)
        {
			Destroy(this.gameObject);
        }
        else
        {
        	if(this.target==null)
        	{
				Destroy(this.gameObject);
        	}
        	else
        	{
        		// Arrival means the path is computed and less than one unit remains. Damage passes
        		// through the attacking unit's filters before the target defends.
        		if(!this.nma.pathPending && this.nma.remainingDistance < 1)
				{
					AttackTracker at = GetComponent<AttackTracker>();
                    
					float damage = at.unit.filters.OnAttackDamage(at.ah.GetDamage(this.target.defendHandler));
               
                    this.target.defendHandler.DefendFrom(at.unit, damage);
	                       	
					if(this.reloadBack)
					    at.ah.ammo++;
	                if(this.audio != null)
						AudioPool.Instance.Play(this.transform.position, this.audio.clip, 0);
					
					Destroy(this.gameObject);
					this.enabled = false;
			        
				}
        		else
                {
                    // A squared distance over 1 means the target moved more than one unit: a 0.8
                    // move (0.64) keeps the path, while a 1.5 move (2.25) re-routes.
                    if((this.target.transform.position - this.oldTargetPos).sqrMagnitude > 1)
                    {
                        this.oldTargetPos = this.target.transform.position;
                        this.nma.SetDestination(this.target.transform.position);
                    }
        		}
			}
		}
	}
	
}
