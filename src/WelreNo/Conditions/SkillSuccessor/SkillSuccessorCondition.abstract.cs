/*
 * Base type for skill successor requirements. Subclasses must supply Check and may override the
 * byte serialization pair, Apply, and the inspector height and drawing hooks, whose defaults do
 * nothing.
 */
using UnityEngine;

namespace WelreNo.Conditions.SkillSuccessor
{
    [System.Serializable]
    public abstract class SkillSuccessorCondition
    {
        /// <summary>
        /// Class name that RecastValidator passes to Type.GetType to rebuild the concrete
        /// condition.
        /// </summary>
        public string type;
        public byte[] data;

        public abstract bool Check(Unit unit);

        public virtual byte[] Serialize()
        {
            return null;
        }

        public virtual void Unserialize(byte[] data)
        {
        }

        public virtual void Apply(Unit unit)
        {
        }

        public virtual float GetInspectorHeight()
        {
            return 0.0f;
        }

        public virtual void OnInspector(Rect position)
        {
        }
    }
}
