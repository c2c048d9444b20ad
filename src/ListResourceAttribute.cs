using UnityEngine;

/// <summary>
/// Marks a float array as one value per GameManager resource (costs, incomes), for the inspector.
/// </summary>
public class ListResourceAttribute : PropertyAttribute {
}
