using UnityEngine;

namespace CloudSystem
{
    /// <summary>
    /// Marks a float array as one value per GameManager characteristic, each kept within min and
    /// max, for the inspector.
    /// </summary>
    public class CharacteristicsAttribute : PropertyAttribute
    {
        public float min;
        public float max;

        public CharacteristicsAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    /// <summary>
    /// Shows a [Flags] enum field as a mask (several members at once) in the inspector.
    /// </summary>
    public class EnumMaskFieldAttribute : PropertyAttribute
    {
    }
}
