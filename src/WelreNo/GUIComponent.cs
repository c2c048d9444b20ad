/*
 * Base class for the GUI pieces that GUIManager draws while their own enabled flag is set.
 */
using UnityEngine;

namespace WelreNo
{
    public abstract class GUIComponent : MonoBehaviour
    {
        public bool enabled = false;
        public virtual void OnNGNGUI() { }
    }
}
