/*
 * Serves as the main menu. It sets time scale to normal, clears the gameplay flag and initialises
 * all ad services through adstest.Instance, and it handles the play, quit, rate and more-apps
 * buttons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuScene : MonoBehaviour
{
    public AudioClip click;

    private void Start()
    {
        Time.timeScale = 1f;
        InitAllADs();
        GameCallBackFlag.gamePlayStarted = false;
    }

    private void Update()
    {
    }

    public void MoreAppsLink()
    {
        GetComponent<AudioSource>().PlayOneShot(click);
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
    }

    public void Playbutton()
    {
        GetComponent<AudioSource>().PlayOneShot(click);
        SceneManager.LoadScene(1);
    }

    public void Onyesclick()
    {
        GetComponent<AudioSource>().PlayOneShot(click);
        Application.Quit();
    }

    public void Button_Rateus()
    {
        GetComponent<AudioSource>().PlayOneShot(click);
        Application.OpenURL("market://details?id=com.example.bus.driving.simulator");
    }

    /// <summary>
    /// Static, so it can be called without an instance. It runs each ad SDK's initialisation first,
    /// then preloads an interstitial and shows a banner.
    /// </summary>
    public static void InitAllADs()
    {
        adstest.Instance.Initunity_videoAd();
        adstest.Instance.InitChartBoost();
        adstest.Instance.InitGoogleAdsSDK();
        adstest.Instance.initAdmobInterstitial();
        adstest.Instance.Init_AppLovin_SDK();
        adstest.Instance.ShowPreloadInterstitial();
        adstest.Instance.LoadFaceBookInterstitial();
        adstest.Instance.ShowFaceBookBanner();
    }
}
