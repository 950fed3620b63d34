// Stand-ins for the car-controller plug-in's classes that the game calls (RCC_*): the controller
// measures the bus's speed from how far it moved, the camera keeps its car and view, and the
// dashboard shows the distance on its Text. No driving physics: the host moves the bus.
using UnityEngine;
using UnityEngine.UI;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;
    public float handbrakeInput;
    // km/h over the last frame.
    public float speed;
    Vector3 lastPosition;

    void OnEnable() { lastPosition = transform.position; }

    void Update()
    {
        if (Time.deltaTime > 0) speed = Vector3.Distance(transform.position, lastPosition) / Time.deltaTime * 3.6f;
        lastPosition = transform.position;
    }
}

public class RCC_Camera : MonoBehaviour
{
    public GameObject playerCar;
    public bool outsideView;

    public void SetPlayerCar(GameObject car) { playerCar = car; }
    public void SetOutSideCameraView() { outsideView = true; }
    public void SetIndSideCameraView() { outsideView = false; }
}

public class RCC_DashboardInputs : MonoBehaviour
{
    public RCC_CarControllerV3 currentCarController;
}

public class RCC_UIDashboardDisplay : MonoBehaviour
{
    public void showDistanceText(double distance) { GetComponent<Text>().text = distance.ToString("0.0") + " km"; }
}
