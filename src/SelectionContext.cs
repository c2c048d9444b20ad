/*
 * Background input context for click and box selection and for right-click orders. A left press
 * stores the start point in viewport coordinates. On release it empties selectionsUnits[0],
 * gathers the player unit under the press point and every player unit whose viewport position
 * falls inside the dragged rectangle, then fills the group and announces the selection. A right
 * click turns the hit into move, action, attack or follow orders. While the left button is held,
 * the rectangle is drawn on each GUI pass.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using UnityEngine;
using System.Collections.Generic;

public class SelectionContext : InputContext
{
    /// <summary>
    /// Scratch list for one selection pass. It is cleared together with the shared group and copied
    /// into that group by SelectUnits.
    /// </summary>
    private List<Unit> selectedUnit;

    /// <summary>
    /// True between a left press and its release. Both the release branch and the drag box depend
    /// on it.
    /// </summary>
    private bool mouseDown;
    /// <summary>
    /// Kept in viewport space (0 to 1) so it can be compared with WorldToViewportPoint results and
    /// converted back to screen space for drawing.
    /// </summary>
    private Vector3 mousePos;
    private int unitHeroLayers;
    private int groundLayer;

    private Texture2D selectionTexture;

    private GameObject clickMoveFeedback;
    
    public SelectionContext() : base("SelectionContext", Type.Background)
    {
        mouseDown = false;
        selectedUnit = new List<Unit>();
        unitHeroLayers = (int)Singleton<GameManager>.Instance.unitLayer | (int)Singleton<GameManager>.Instance.heroLayer;
        groundLayer = (int)Singleton<GameManager>.Instance.groundLayer;

        // A 1x1 half-transparent white texture that GUI.DrawTexture stretches to fill the drag
        // box.
        selectionTexture = new Texture2D(1, 1);
        Utility.DrawSquare(selectionTexture, 0, 0, 1, 1, new Color(1, 1, 1, 0.5f));

        clickMoveFeedback = Resources.Load("ClickMoveFeedback", typeof(GameObject)) as GameObject;
    }

    public override object Clone()
    {
        return new SelectionContext();
    }

    public override bool OnGUI()
    {
        // on pause, only layout and repaint
        if (gameManager.timeScale == 0.0f && Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint)
            return false;

        // Returning true consumes the event. Paths that return false let other contexts see it.
        if (Event.current.isMouse)
        {
            if (Input.GetMouseButtonDown(0))
            {
                mousePos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
                mouseDown = true;

                return true;
            }
            else if (mouseDown && Input.GetMouseButtonUp(0))
            {
                // Selection is replaced, not extended: the shared group is emptied before any unit
                // is gathered.
                UnselectUnits();

                Vector3 mouseUpPos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
                // Using the minimum and the absolute difference lets the drag go in any direction.
                // For example, start (0.6, 0.2) and end (0.4, 0.5) give x 0.4, y 0.2, width 0.2,
                // height 0.3.
                Rect rect = new Rect(Mathf.Min(mouseUpPos.x, mousePos.x), Mathf.Min(mouseUpPos.y, mousePos.y), Mathf.Abs(mousePos.x - mouseUpPos.x), Mathf.Abs(mousePos.y - mouseUpPos.y));
                // The ray starts from the press point, so a plain click with no drag still selects
                // the unit under the cursor.
                Ray ray = Camera.main.ViewportPointToRay(mousePos);

                mouseDown = false;

                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, float.PositiveInfinity, unitHeroLayers))
                {
                    // Colliders may sit on child objects, so the Unit is taken from the nearest
                    // ancestor that carries one.
                    Unit unit = GetUnitInParent(hit.collider.gameObject.transform);
                    if (CanSelect(unit))
                        selectedUnit.Add(unit);
                }

                foreach (Unit unit in gameManager.units)
                {
                    if (CanSelect(unit))
                    {
                        // Rect.Contains with a Vector3 tests only x and y, so the depth value
                        // plays no part here.
                        Vector3 pos = Camera.main.WorldToViewportPoint(unit.gameObject.transform.position);
                        if (rect.Contains(pos))
                            selectedUnit.Add(unit);
                    }
                }

                SelectUnits();
                return true;
            }
            else if (Input.GetMouseButtonDown(1))
            {
                // A ground hit gives a Move order to the whole selection. A unit with an enabled
                // action gives an Action order to everyone. Any other unit becomes an attack
                // target for units able to attack it and a follow target for the rest.
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, float.PositiveInfinity, unitHeroLayers | groundLayer))
                {
                    Unit target = GetUnitInParent(hit.collider.gameObject.transform);
                    if (target == null)
                    {
                        GiveOrderToAll(Order.Type.Move, hit.point, null);
                        Vector3 groundpos = hit.point;
                        // The feedback object is lifted 0.1 above the hit point.
                        groundpos.y += 0.1f;
                        Object.Instantiate(clickMoveFeedback, groundpos, Quaternion.identity);
                    }
                    else if (target.action != null && target.action.enabled)
                    {
                        Debug.Log("Order Action " + target);
                        GiveOrderToAll(Order.Type.Action, hit.collider.transform.position, target.gameObject);
                    }
                    else
                        foreach (Unit unit in gameManager.selectionsUnits[0])
                            if (unit.GetFirstAttackHandlerFor(target) != null)
                            {
                                Debug.Log("Order Attack " + target);
                                GiveOrderToUnit(unit, Order.Type.Attack, hit.collider.transform.position, target.gameObject);
                            }
                            else
                            {
                                // Only the follow branch skips the target itself, so a selected
                                // unit is never told to follow itself.
                                if (unit == target)
                                    continue;
                                Debug.Log("Order Follow " + target);
                                GiveOrderToUnit(unit, Order.Type.Follow, hit.collider.transform.position, target.gameObject);
                            }
                }

                return true;
            }
        }

        if (mouseDown)
        {
            Vector2 origin = Camera.main.ViewportToScreenPoint(mousePos);
            // GUI y runs down from the top while screen y runs up, so the start point is flipped.
            // With Screen.height 600, a start at screen y 100 is drawn at GUI y 500.
            Rect rect = new Rect(Mathf.Min(origin.x, Event.current.mousePosition.x), Mathf.Min(Screen.height - origin.y, Event.current.mousePosition.y), Mathf.Abs(Event.current.mousePosition.x - origin.x), Mathf.Abs(Event.current.mousePosition.y - (Screen.height - origin.y)));
            GUI.DrawTexture(rect, selectionTexture);
        }
        // Drawing the box never consumes the event.
        return false;
    }

    private bool CanSelect(Unit unit)
    {
        // Only units of gameManager.playerTeam can be selected, and null never passes.
        return unit != null && gameManager.playerTeam == unit.team;
    }

    /// <summary>
    /// Returns null when neither the transform nor any of its ancestors carries a Unit.
    /// </summary>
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

    private void UnselectUnits()
    {
        gameManager.selectionsUnits[0].Clear();
        selectedUnit.Clear();
    }

    private void SelectUnits()
    {
        foreach (var unit in selectedUnit)
            gameManager.selectionsUnits[0].Add(unit);

        // Called once, after the whole group has been filled.
        GlobalHooks.OnSelection();
    }

    /// <summary>
    /// Holding left Shift queues the order with AddOrder; otherwise SetOrder is called. Every
    /// selected unit receives the same Order instance.
    /// </summary>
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
