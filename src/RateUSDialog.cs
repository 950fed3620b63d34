using UnityEngine;

/// <summary>
/// The rate-us prompt, which counts the finished levels it is offered after.
/// </summary>
public class RateUSDialog : MonoBehaviour
{
    public static void UpdatePrefs()
    {
        PlayerPrefs.SetInt("RateUsCount", PlayerPrefs.GetInt("RateUsCount") + 1);
    }
}
