using UnityEngine;

namespace WelreNo
{
    /// <summary>
    /// A timed effect on a unit. Init gives it its unit; from the next Start it is entered, updated
    /// every frame while durationRemaining counts down, and left when that reaches 0 or when the
    /// component is destroyed; a duration of 0 never runs out. A Status that never got Init (a
    /// model in an inspector list, copied to units with CloneTo) does nothing.
    /// </summary>
    public class Status : MonoBehaviour
    {
        public float durationRemaining;
        public Texture2D icon;

        public Unit unit { get; private set; }

        private bool entered;

        public void Init(Unit unit, Texture2D icon, float duration)
        {
            this.unit = unit;
            this.icon = icon;
            // A duration of 0 (the passive skills' statuses) has no end of its own.
            this.durationRemaining = duration > 0f ? duration : Mathf.Infinity;
            this.unit.status.Add(this);
        }

        /// <summary>
        /// Adds a copy of this status to newUnit, for the duration that remains.
        /// </summary>
        public virtual void CloneTo(Unit newUnit)
        {
        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnLeave()
        {
        }

        void Start()
        {
            if (this.unit == null)
                return;
            this.entered = true;
            this.OnEnter();
        }

        void Update()
        {
            if (!this.entered)
                return;
            this.OnUpdate();
            this.durationRemaining -= GameManager.deltaTime;
            if (this.durationRemaining <= 0)
                Destroy(this);
        }

        void OnDestroy()
        {
            if (this.unit == null)
                return;
            if (this.entered)
                this.OnLeave();
            this.unit.status.Remove(this);
        }
    }
}
