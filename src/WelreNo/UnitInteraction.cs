using System;

namespace WelreNo
{
    /// <summary>
    /// Record of one change a unit made to another (a hit on a points quantifier, for example).
    /// GameManager hands each record once to the hooks of its origin and of its target.
    /// </summary>
    public class UnitInteraction
    {
        [Flags]
        public enum Type
        {
            Negative = 1 << 0,
            // An attack is a negative interaction, so listeners of Negative see attacks too.
            Attack = 1 << 1 | Negative,
        }

        public float time;
        public float value;
        public float duration;
        public Type type;
        public Unit origin;
        public Unit target;
        public object data;
        // The value of the touched quantity after the interaction, set by the one who applies it.
        public float result;

        public UnitInteraction(float time, float value, float duration, Type type, Unit origin, Unit target, object data)
        {
            this.time = time;
            this.value = value;
            this.duration = duration;
            this.type = type;
            this.origin = origin;
            this.target = target;
            this.data = data;
        }
    }
}
