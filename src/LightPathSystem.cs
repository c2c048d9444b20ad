/*
 * Moves this object through the positions of a list of orders with iTween, two seconds per leg
 * with linear easing. Init places it on the first order. Starting tweens to the current index, and
 * FinishMove advances it, stopping and resetting to 0 after the last order.
 */
using UnityEngine;
using System.Collections.Generic;
using WelreNo;

public class LightPathSystem : MonoBehaviour {
    List<Order> m_orders;
    int indexPath;
    public void Init(List<Order> orders)
    {
        m_orders = orders;
        indexPath = 0;
        // Needs at least one order.
        transform.position = m_orders[0].position;
    }

	#region iTween Method Anim
	
	public void Starting() {
        iTween.MoveTo(gameObject,iTween.Hash("position",m_orders[indexPath].position,"time",2.0f,"oncomplete","FinishMove","onCompleteTarget",gameObject,"easetype","linear"));
    }
   
    public void FinishMove() {
        indexPath++;
        if(indexPath >= m_orders.Count)
            indexPath = 0;
        else
            Starting();
    }
	
	#endregion
}
