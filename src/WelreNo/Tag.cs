using System;

namespace WelreNo
{
    /// <summary>
    /// A tag of GameManager.tags; tag masks use the bit of its index in that list.
    /// </summary>
    [Serializable]
    public class Tag
    {
    }
}
