using UnityEngine;

/// <summary>
/// The bus's door, where passengers get on and off.
/// </summary>
public class Paths : MonoBehaviour
{
}
