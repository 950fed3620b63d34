/*
 * Wobbles the object about its local Y axis on demand, using a LeanTween ping-pong rotation.
 */
using UnityEngine;

public class ChassisEffect : MonoBehaviour
{
    private float speed = 15f;
    private float angularLimit = 2f;

    private void Start()
    {
    }

    private void FixedUpdate()
    {
    }

    public void ShowEffect()
    {
        // Turns to angularLimit degrees of yaw in 0.15 seconds and back, three ping-pong repeats.
        LeanTween.rotateLocal(gameObject, new Vector3(0f, angularLimit, 0f), 0.15f).setLoopPingPong(3);
    }
}
