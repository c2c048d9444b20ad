/*
 * Empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;

namespace WelreNo
{
	public class UnitCreatorTool : MonoBehaviour  
	{
	}
}
