using UnityEngine;

namespace WelreNo
{
    /// <summary>
    /// Something a unit acts on when given an Action order (Capture, for example). The unit has to
    /// come within range; OnAction is then called each frame while it stays there.
    /// </summary>
    public class Trigger : MonoBehaviour
    {
        public float range;

        protected virtual void Start()
        {
        }

        public bool CanAction(Unit unit)
        {
            return (unit.transform.position - this.transform.position).sqrMagnitude <= this.range * this.range;
        }

        public virtual void OnAction(Unit unit)
        {
        }
    }
}
