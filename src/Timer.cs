using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level countdown that GameController creates. Shows the remaining whole seconds, and ends the
/// level as failed when they run out.
/// </summary>
public class Timer : MonoBehaviour
{
    private float start;
    private int timeDuration;
    private bool isStarted;
    private GameObject TimerDisplay;

    public void SetTimeDuration(int t)
    {
        timeDuration = t;
    }

    /// <summary>
    /// GameController calls this just after SetTimeDuration; the engine calls it again before the
    /// first Update, which keeps the start already taken.
    /// </summary>
    public void Start()
    {
        TimerDisplay = GameObject.Find("TimerText");
        if (!isStarted)
        {
            start = Time.timeSinceLevelLoad;
            isStarted = true;
        }
    }

    private int GetElapsedTime()
    {
        return (int)(Time.timeSinceLevelLoad - start);
    }

    private void Update()
    {
        if (!isStarted)
        {
            return;
        }
        TimerDisplay.GetComponent<Text>().text = (timeDuration - GetElapsedTime()).ToString();
        if (GetElapsedTime() >= timeDuration && GameController.IsGameOver == false)
        {
            GameObject.Find("RCCMainCamera").GetComponent<GameController>().GameOverMessage(2);
        }
    }

    /// <summary>
    /// Stops the countdown and stores the elapsed whole seconds as "Seconds" for the game-over dialog.
    /// </summary>
    public void pause()
    {
        isStarted = false;
        PlayerPrefs.SetInt("Seconds", GetElapsedTime());
    }
}
