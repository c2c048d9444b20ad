/*
 * Base for skill preview objects that hide at the end of a frame. Setting toDeactivate deactivates
 * the GameObject in LateUpdate and clears the flag.
 */
using UnityEngine;

namespace WelreNo.ScriptEngine
{
	[System.Serializable]
	public abstract class Preview : MonoBehaviour 
	{
		public Skill skill;
		public bool toDeactivate;

		void LateUpdate()
		{
			if (toDeactivate)
			{
				gameObject.SetActive(false);
				toDeactivate = false;
			}
		}

		/// <summary>
		/// Subclasses draw the preview in Unity's immediate-mode GUI pass.
		/// </summary>
		public abstract void OnGUI();
	}
}
