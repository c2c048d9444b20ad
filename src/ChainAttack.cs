/*
 * On destruction, deals the tracker's damage to its living target, cut by a percentage, then
 * clones itself toward the nearest other hero-layer unit in range, with a larger cut and one hop
 * fewer.
 */
using UnityEngine;
using WelreNo;

[ RequireComponent( typeof( AttackTracker ) ) ]
public class ChainAttack : MonoBehaviour
{
    public float range;
    public float reduction;
    public float chainReduction;
    public int maxChain;


    void OnDestroy()
    {
        AttackTracker attackTracker = GetComponent< AttackTracker >();
        // Nothing is dealt, and no hop made, when the target is gone or already dead.
        if ( attackTracker.target == null || ( attackTracker.target.states & GameManager.Instance.gameConfigs.deadState ) != 0 )
            return;
        // With reduction 20, damage is multiplied by 0.8.
        attackTracker.target.defendHandler.DefendFrom( attackTracker.unit, attackTracker.ah.GetDamage( attackTracker.target.defendHandler ) * ( 1 - reduction / 100 ) );
        if ( maxChain == 0 )
            return;

        Collider[] nearTargets = Physics.OverlapSphere( transform.position, range, (int)GameManager.Instance.heroLayer );

        GameObject newTarget = null;
        float minDist = float.PositiveInfinity;
        foreach(Collider nearTarget in nearTargets)
        {
            float dist = Vector3.Distance( nearTarget.gameObject.transform.position, transform.position );
            // Skipping the unit just hit keeps the chain from hopping back to it.
            if ( nearTarget.gameObject.GetComponent< Unit >() != attackTracker.target && dist < minDist )
            {
                newTarget = nearTarget.gameObject;
                minDist = dist;
            }
        }

        if (newTarget != null)
        {
            // The clone carries this object's current field values, so reduction 20 and
            // chainReduction 10 become 30 next hop, multiplying damage by 0.7.
            GameObject newProj = (GameObject) Instantiate( this.gameObject, transform.position, transform.rotation );
            AttackTracker tracker = newProj.GetComponent< AttackTracker >();
            tracker.unit = attackTracker.unit;
            tracker.ah = attackTracker.ah;
            tracker.position = newTarget.transform.position;
            tracker.target = newTarget.GetComponent<Unit>();

            ChainAttack chainAttack = newProj.GetComponent< ChainAttack >();
            chainAttack.reduction += chainReduction;
            // Each hop lowers the count; a clone reaching zero deals damage but spawns no further
            // hop.
            chainAttack.maxChain--;

            // Movement is enabled only after the tracker points at the new target.
            newProj.GetComponent<DirectMoveToTarget>().enabled = true;
            newProj.SetActive(true);
        }
            
    }
}
