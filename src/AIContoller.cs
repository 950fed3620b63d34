using UnityEngine;

/// <summary>
/// The traffic AI's manager in a level; GameController hands it the player's bus.
/// </summary>
public class AIContoller : MonoBehaviour
{
    public static AIContoller manager;
    public Transform player;

    private void Awake()
    {
        manager = this;
    }
}
