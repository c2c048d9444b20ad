/*
 * Deactivates its own GameObject as soon as Awake runs.
 */
using UnityEngine;

namespace WelreNo
{
	public class SkillsEditor : MonoBehaviour 
	{
		void Awake()
		{
			gameObject.SetActive(false);
		}
	}
}
