using System;
using UnityEngine;

namespace WelreNo
{
    /// <summary>
    /// One order of a unit's queue: what to do, where, and on which object (null for Move, Stop,
    /// Hold and Patrol).
    /// </summary>
    [Serializable]
    public class Order
    {
        public enum Type
        {
            Move,
            Attack,
            Follow,
            Action,
            Hold,
            Stop,
            Patrol,
        }

        public Type type;
        public Vector3 position;
        public GameObject target;

        public Order(Type type, Vector3 position, GameObject target)
        {
            this.type = type;
            this.position = position;
            this.target = target;
        }
    }
}
