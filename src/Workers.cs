using UnityEngine;

/// <summary>
/// A passenger: waits at a pick-up station, rides on a seat, and is left at a drop spot.
/// </summary>
public class Workers : MonoBehaviour
{
}
