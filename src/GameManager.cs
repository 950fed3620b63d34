using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits beside GameController and owns the mission panels: it shows each bus's mission info and
/// hides the panels when the game is over.
/// </summary>
public class GameManager : MonoBehaviour
{
    public GameObject[] missionPanels;
    public Text missionInfo;

    private void Awake()
    {
        GameController controller = GetComponent<GameController>();
        foreach (GameObject car in controller.Cars)
        {
            car.GetComponent<parking>().setinfo = ShowInfo;
        }
        controller.disableguiEvent += () => Resetallpanels(false);
    }

    private void ShowInfo(int current, int total)
    {
        missionInfo.text = current + "/" + total;
    }

    public void Resetallpanels(bool show)
    {
        foreach (GameObject panel in missionPanels)
        {
            panel.SetActive(show);
        }
    }
}
