/*
 * Forwards trigger entries and exits of objects tagged Unit to the parent as EnemyEnter and
 * EnemyExit messages, which need no receiver. SetRadius sets the radius of this object's sphere
 * collider.
 */
using UnityEngine;

public class TuretCollider : MonoBehaviour 
{
	private SphereCollider fieldVision;
	public float radius;
	

	public void SetRadius (float radius) 
	{
		
			fieldVision= GetComponent<SphereCollider>();
			fieldVision.radius = radius;
	}
	
	void OnTriggerEnter (Collider collision) 
	{   
		if(collision.gameObject.tag == "Unit")
		{
			transform.parent.SendMessage("EnemyEnter" , collision.gameObject, SendMessageOptions.DontRequireReceiver);
		}
		
    }
    
    void OnTriggerExit (Collider collision) 
    {
		if(collision.gameObject.tag == "Unit")
		{
			transform.parent.SendMessage("EnemyExit" , collision.gameObject, SendMessageOptions.DontRequireReceiver);
		}
		
    }
}
