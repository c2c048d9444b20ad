/*
 * Component with no members; it adds no behaviour of its own.
 */
using UnityEngine;

public class BuildingStatut : MonoBehaviour
{
	
}
