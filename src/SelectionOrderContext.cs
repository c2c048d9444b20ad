/*
 * Foreground context that waits for one click to issue a preset order type to the selected group.
 * A left release raycasts against units, heroes and ground. A ground hit gives Move or Patrol
 * orders. A unit hit gives Attack orders to units able to attack it or, for Move, Follow orders to
 * the other units, and any other combination issues nothing. Any left release, a right press or
 * Escape then sets cancel, which ends the context.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using UnityEngine;

public class SelectionOrderContext : InputContext
{
    private Vector3 mousePos;
    private int unitHeroLayers;
    private int groundLayer;

    private GameObject clickMoveFeedback;

    /// <summary>
    /// Fixed at construction. Clone passes it on, so the copy issues the same order type.
    /// </summary>
    private Order.Type orderType;

    public SelectionOrderContext(Order.Type type) : base("SelectionOrderContext", Type.Foreground)
    {
        orderType = type;
        unitHeroLayers = (int)Singleton<GameManager>.Instance.unitLayer | (int)Singleton<GameManager>.Instance.heroLayer;
        groundLayer = (int)Singleton<GameManager>.Instance.groundLayer;

        clickMoveFeedback = Resources.Load("ClickMoveFeedback", typeof(GameObject)) as GameObject;
    }

    public override object Clone()
    {
        return new SelectionOrderContext(orderType);
    }

    public override bool OnGUI()
    {
        // on pause, only layout and repaint
        if (gameManager.timeScale == 0.0f && Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint)
            return false;

        if (Event.current.isMouse)
        {
            // The press is consumed but does nothing; the order is issued on release.
            if (Input.GetMouseButtonDown(0))
                return true;
            else if (Input.GetMouseButtonUp(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, float.PositiveInfinity, unitHeroLayers | groundLayer))
                {
                    Unit target = GetUnitInParent(hit.collider.gameObject.transform);
                    // With Attack selected, a ground click issues nothing.
                    if (target == null && (orderType == Order.Type.Move || orderType == Order.Type.Patrol))
                    {
                        Debug.Log("M");
                        GiveOrderToAll(orderType, hit.point, null);
                        Vector3 pos = hit.point;
                        pos.y += 0.1f;
                        Object.Instantiate(clickMoveFeedback, pos, Quaternion.identity);
                    }

                    // When a unit is hit, only Attack and Move produce orders; Patrol on a unit
                    // issues none.
                    if (target != null)
                    {
                        if (orderType == Order.Type.Attack)
                        {
                            foreach (Unit unit in gameManager.selectionsUnits[0])
                                if (unit.GetFirstAttackHandlerFor(target) != null)
                                {
                                    Debug.Log(target + " -/-> " + target.team);
                                    // The target passed is the hit collider's GameObject, which
                                    // can be a child of the unit found by GetUnitInParent.
                                    GiveOrderToUnit(unit, Order.Type.Attack, hit.collider.transform.position, hit.collider.gameObject);
                                }
                        }
                        else if (orderType == Order.Type.Move)
                        {
                            // The clicked unit itself, if it is selected, gets no follow order.
                            foreach (Unit unit in gameManager.selectionsUnits[0])
                                if (unit == target)
                                    continue;
                                else
                                {
                                    Debug.Log(target + "#" + target.team);
                                    GiveOrderToUnit(unit, Order.Type.Follow, hit.collider.transform.position, hit.collider.gameObject);
                                }
                        }
                    }
                }
                // Set whether or not the ray hit anything, so the context ends after a single
                // release.
                cancel = true;
                return true;
            }
            else if (Input.GetMouseButtonDown(1))
            {
                cancel = true;
                return true;
            }
        }
        else if (Event.current.isKey)
        {
            // Reads the input manager button named Escape rather than the event's key code.
            if (Input.GetButton("Escape"))
            {
                cancel = true;
                return true;
            }
        }

        return false;
    }

    private Unit GetUnitInParent(Transform cur)
    {
        Unit target = null;

        target = cur.GetComponent<Unit>();

        while (target == null && cur.parent != null)
        {
            cur = cur.parent;
            target = cur.GetComponent<Unit>();
        }

        return target;
    }

    private void GiveOrderToAll(Order.Type type, Vector3 pos, GameObject target)
    {
        Order o = new Order(type, pos, target);

        foreach (Unit unit in gameManager.selectionsUnits[0])
            if (Input.GetKey(KeyCode.LeftShift) == false)
                unit.SetOrder(o, true);
            else
                unit.AddOrder(o, true);
    }

    private void GiveOrderToUnit(Unit unit, Order.Type type, Vector3 pos, GameObject target)
    {
        Order o = new Order(type, pos, target);

        if (Input.GetKey(KeyCode.LeftShift) == false)
            unit.SetOrder(o, true);
        else
            unit.AddOrder(o, true);
    }
}
