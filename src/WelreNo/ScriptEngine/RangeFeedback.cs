/*
 * Base for a skill's range indicators. Setting toDeactivate hides the GameObject at the next
 * LateUpdate and resets the flag.
 */
using UnityEngine;

namespace WelreNo.ScriptEngine
{
	[System.Serializable]
	public abstract class RangeFeedback : MonoBehaviour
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

	}
}
