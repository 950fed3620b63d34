/*
 * Drives the bus garage. The arrow buttons cycle through Cars, showing one bus at a time and
 * saving the choice as a 1-based Carname string, while Update refreshes price, cash, spec bars and
 * the lock icon every frame. Ownership is kept in PlayerPrefs keys Car0, Car1 and so on, with Car0
 * granted at every Start. Spending and earning change the stored TotalReward, which is mirrored in
 * Totalscore. Select and Buy share CheckLocked, and the no-cash panel it opens leads to a rewarded
 * ad worth 1000.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class GunSelection : MonoBehaviour
{
    public GameObject[] Cars;
    public GameObject[] Specs;
    private int Currentindex;
    private bool IscurrentBusLocked;
    private int Totalscore;
    private int[] busPrices;
    private float[,] carspecs;
    public AudioClip buttonClick;
    public Transform levellock;
    public Text carselectiontext;
    public Text totalcashyouhave;
    public Transform loading;
    public Transform notHaveCash;
    public GameObject mainPanal;
    public GameObject misc;

    private void Start()
    {
        Time.timeScale = 1f;
        Totalscore = PlayerPrefs.GetInt("TotalReward");
        // Price per bus index; index 0 costs 0 and is marked owned just below.
        busPrices = new int[] { 0, 5000, 800 };
        // Rows match the Specs bars and columns match bus indices, as read by carspecs[i,
        // Currentindex].
        carspecs = new float[,] { { 0.4f, 0.6f }, { 0.35f, 0.7f }, { 0.5f, 0.65f }, { 0.2f, 0.45f } };
        IscurrentBusLocked = false;
        Currentindex = 0;
        PlayerPrefs.SetInt("Car" + Currentindex, 1);
        // Each panel slides to the origin, then spring-scales to full size once the slide ends.
        LeanTween.move(mainPanal.GetComponent<RectTransform>(), Vector3.zero, 0.7f).setOnComplete(() =>
        {
            LeanTween.scale(mainPanal.GetComponent<RectTransform>(), Vector3.one, 0.6f).setEase(LeanTweenType.easeSpring);
        });
        LeanTween.move(misc.GetComponent<RectTransform>(), Vector3.zero, 0.7f).setOnComplete(() =>
        {
            LeanTween.scale(misc.GetComponent<RectTransform>(), Vector3.one, 0.6f).setEase(LeanTweenType.easeSpring);
        });
    }

    private void Update()
    {
        carselectiontext.text = busPrices[Currentindex].ToString();
        totalcashyouhave.text = Totalscore.ToString();
        for (int i = 0; i < Specs.Length; i++)
        {
            float targetFill = carspecs[i, Currentindex];
            Image bar = Specs[i].transform.GetChild(0).GetComponent<Image>();
            // Lerping by deltaTime*2 moves each bar part of the way per frame, so switching bus
            // animates the fill.
            bar.fillAmount = Mathf.Lerp(bar.fillAmount, targetFill, Time.deltaTime * 2f);
        }
        if (PlayerPrefs.GetInt("Car" + Currentindex) == 1)
        {
            IscurrentBusLocked = false;
            // While the shown bus is owned, Carname is rewritten every frame to point at it.
            PlayerPrefs.SetString("Carname", (Currentindex + 1).ToString());
        }
        else
        {
            IscurrentBusLocked = true;
        }
        levellock.gameObject.SetActive(IscurrentBusLocked);
    }

    public void RightButtonClicked()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonClick);
        // The old bus is hidden before the index moves, so only one model is visible.
        Cars[Currentindex].gameObject.SetActive(false);
        // Wraps around, so the bus after the last one is index 0.
        if (Currentindex < Cars.Length - 1)
        {
            Currentindex++;
        }
        else
        {
            Currentindex = 0;
        }
        Cars[Currentindex].gameObject.SetActive(true);
        PlayerPrefs.SetString("Carname", (Currentindex + 1).ToString());
    }

    public void LeftButtonClick()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonClick);
        Cars[Currentindex].gameObject.SetActive(false);
        if (Currentindex >= 1)
        {
            Currentindex--;
        }
        else
        {
            Currentindex = Cars.Length - 1;
        }
        Cars[Currentindex].gameObject.SetActive(true);
        PlayerPrefs.SetString("Carname", (Currentindex + 1).ToString());
    }

    public void SelectButton()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonClick);
        CheckLocked(Currentindex);
    }

    public void BackButton()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonClick);
        SceneManager.LoadScene(1);
    }

    public void BuyButton()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonClick);
        CheckLocked(Currentindex);
    }

    /// <summary>
    /// If the player owns the bus, the level starts. If they can afford it but it is locked, it is
    /// bought. Otherwise the no-cash panel opens.
    /// </summary>
    private void CheckLocked(int current)
    {
        // Entered when the bus is owned or affordable; the inner check then chooses between
        // playing and buying.
        if (!IscurrentBusLocked || Totalscore >= busPrices[current])
        {
            if (!IscurrentBusLocked)
            {
                loading.gameObject.SetActive(true);
                if (PlayerPrefs.GetInt("FTG") == 1)
                {
                    adstest.Instance.ShowAdmobInterstitial();
                    PlayerPrefs.SetInt("FTG", 0);
                }
                // SelectedLevel already includes level selection's build index. If that scene is
                // build index 1, level 0 stores 1 and loads scene 3, which GameController reads as
                // timer index 0.
                SceneManager.LoadScene(PlayerPrefs.GetInt("SelectedLevel") + 2);
            }
            else
            {
                // Buying deducts the price and marks the bus owned but does not start the level;
                // pressing again plays it.
                PlayerPrefs.SetInt("TotalReward", PlayerPrefs.GetInt("TotalReward") - busPrices[current]);
                PlayerPrefs.SetInt("Car" + current, 1);
                Totalscore = PlayerPrefs.GetInt("TotalReward");
            }
        }
        else
        {
            notHaveCash.gameObject.SetActive(true);
        }
    }

    public void WatchVideoEarnCash()
    {
        GetComponent<AudioSource>().PlayOneShot(buttonClick);
        notHaveCash.gameObject.SetActive(false);
        // The ad result comes back through CallBack.
        StartCoroutine(adstest.Instance.ShowRewardedAd(CallBack));
    }

    private void CallBack(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            // Writes the stored total first, then re-reads it so Update shows the new sum.
            PlayerPrefs.SetInt("TotalReward", PlayerPrefs.GetInt("TotalReward") + 1000);
            Totalscore = PlayerPrefs.GetInt("TotalReward");
        }
    }
}
