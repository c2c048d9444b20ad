/*
 * Sells each selected unit whose name starts with the object name of a turret entry. The first
 * resource gets sellRate times that turret's cost, the building position is freed and hidden, and
 * the unit dies and leaves the selection. Units that match no turret stay selected.
 */
using WelreNo;
using UnityEngine;

public class SellSelectedTurretsCommand : ShortcutCommand
{
    private GameManager gm;

    private void Awake()
    {
        this.gm = GameManager.Instance;
    }

    public override void OnCommand()
    {
        // The loop runs over a copy because matching units are removed from the live selection
        // list inside it.
        Unit[] selectionsUnits = this.gm.selectionsUnits[(int)Player.Human].ToArray();

        foreach (Unit unit in selectionsUnits)
        {
            ResourceManagerConnector rmc = unit.GetComponent<ResourceManagerConnector>();

            foreach (GameManager.Turret turret in this.gm.turrets)
            {
                if (unit.name.StartsWith(turret.gameObject.name))
                {
                    rmc.resourceManager.resources[0] += this.gm.sellSettings.sellRate * turret.cost;
                    unit.transform.parent.GetComponent<BuildingPosition>().m_pTuret=false;
                    unit.transform.parent.GetComponent<BuildingPosition>().hide();
                    unit.OnDeath();
                    this.gm.selectionsUnits[(int)Player.Human].Remove(unit);
                    break;
                }
            }
        }

        GlobalHooks.OnSelection();
    }
}
