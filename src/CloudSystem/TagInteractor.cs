using System;

namespace CloudSystem
{
    /// <summary>
    /// The per-tag modifiers of a handler, named for the inspector ("Offenses" on an attack
    /// handler, "Resistances" on a defend handler), each within min and max.
    /// </summary>
    [Serializable]
    public class TagInteractor
    {
        public string name;
        public float min;
        public float max;

        public TagInteractor(string name, float min, float max)
        {
            this.name = name;
            this.min = min;
            this.max = max;
        }
    }
}
