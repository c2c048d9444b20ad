/*
 * Abstract check over arbitrary arguments, with optional hooks for inspector height and drawing.
 */
using UnityEngine;

namespace WelreNo.Conditions{
[System.Serializable]
public abstract class Condition {

	public abstract bool Check ( params object[] args);

	public virtual float GetInspectorHeight () { return 0;}

	public virtual void OnInspector (Rect position) {}
}
}
