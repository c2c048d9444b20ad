/*
 * Gives every selected human unit one shared hold order, which replaces current orders, or is
 * queued behind them while left Shift is held.
 */
using UnityEngine;
using WelreNo;

public class HoldCommand : ShortcutCommand
{
    public override void OnCommand()
    {
        Order order = new Order(Order.Type.Hold, Vector3.zero, null);

        foreach (Unit unit in GameManager.Instance.selectionsUnits[(int)Player.Human])
        {
            if (!Input.GetKey(KeyCode.LeftShift))
                unit.SetOrder(order);
            else
                unit.AddOrder(order);
        }
    }
}
