/*
 * A float stat that keeps a clamped base value plus absolute and percentage modifiers, and caches
 * the combined result until a setter marks it dirty. Reading it through the float or int
 * conversion recomputes it when needed.
 */
using UnityEngine;

namespace WelreNo
{
    [System.Serializable]
    public class StatModifier
    {
        public StatModifier(float _min, float _max, float v = 0f)
        {
            __value = v;
            // 100 means 100% and leaves the value unchanged; AddRelative(-50) would halve it.
            __relativeModifier = 100.0f;
            __absoluteModifier = 0;

            __min = _min;
            __max = _max;

            __invalidate = true;
            __realValue = 0.0f;
        }

        public void Set(float v)
        {
            // Only the base is clamped; the modifiers apply afterwards and can move the result
            // outside min and max.
            if (v < __min)
                __value = __min;
            else if (v > __max)
                __value = __max;
            else
                __value = v;

            __invalidate = true;
        }

        public void AddRelative(float v)
        {
            __relativeModifier += v;
            __invalidate = true;
        }

        public void AddAbsolute(float v)
        {
            __absoluteModifier += v;
            __invalidate = true;
        }

        public void Invalidate()
        {
            __invalidate = true;
        }

        [SerializeField]
        float __value;
        [SerializeField]
        float __relativeModifier;
        [SerializeField]
        float __absoluteModifier;
        [SerializeField]
        float __min;
        [SerializeField]
        float __max;

        [SerializeField]
        float __realValue;
        [SerializeField]
        bool __invalidate = true;

        public static implicit operator float(StatModifier sm)
        {
            if (sm.__invalidate)
            {
                // Example: a value of 10 with absolute +2 and relative 150 gives (10 + 2) × 1.5 =
                // 18.
                sm.__realValue = (sm.__value + sm.__absoluteModifier) * (sm.__relativeModifier / 100.0f);
                sm.__invalidate = false;
            }

            return sm.__realValue;
        }
        public static implicit operator int(StatModifier sm)
        {
            if (sm.__invalidate)
            {
                sm.__realValue = (sm.__value + sm.__absoluteModifier) * (sm.__relativeModifier / 100.0f);
                sm.__invalidate = false;
            }

            // Truncates toward zero, so 18.9 reads as 18.
            return (int)sm.__realValue;
        }
    }
}
