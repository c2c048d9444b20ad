/*
 * Provides movement handlers that differ only in whether a position is free. The human handler
 * allows a move to (x, z) only when the game manager's octree returns no nodes for that point at
 * the unit's current height. The other two handlers refuse every move.
 */
using UnityEngine;
using System.Collections;
using WelreNo;

[System.Serializable]
public class MoveHumanHandler : MoveHandler
{
    public override bool CanMove(float x, float z)
    {
        // 16 is passed to GetNodes as given. Any returned node blocks the move.
        ArrayList inRange = gameManager.octree.GetNodes(x, unit.transform.position.y, z, 16);
        if (inRange.Count == 0)
            return true;

        return false;
    }
}

[System.Serializable]
public class NoMoveHandler : MoveHandler
{
    public override bool CanMove(float x, float y)
    {
        return false;
    }
}

[System.Serializable]
public class RotateOnlyMoveHandler : MoveHandler
{
    public override bool CanMove(float x, float z)
    {
        return false;
    }
}
