using System.Linq;
using UnityEngine;
using WelreNo;
using Xunit;

// The units of the level: the headquarters, the heroes, the enemies, their orders and their fights.
public class UnitsTests
{
    static GameManager Gm { get { return GameManager.Instance; } }

    static Unit Spawn(int prefab, Vector3 at)
    {
        GameObject go = (GameObject)Object.Instantiate(Scenes.built.unitPrefabs[prefab], at, Quaternion.identity);
        return go.GetComponent<Unit>();
    }

    [Fact]
    public void AnEnemyOrderedToAttackTheHeadquartersWalksToItAndHurtsIt()
    {
        Play.Start("Level1");
        Play.Do("frames 2");
        Unit hq = Gm.headQuarter;
        Unit drone = Spawn(0, new Vector3(0, 0, -30));
        drone.AddOrder(new Order(Order.Type.Attack, hq.transform.position, hq.gameObject), false);
        Play.Do("frames 400");

        Assert.True(drone.transform.position.z > -10f);
        Assert.True(hq.defendHandler.pointsQuantifiers[0].value < 2000f);
        Assert.Empty(Engine.exceptions);
    }
}
