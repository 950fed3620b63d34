/*
 * Runs a single gameplay level. On start it activates the bus chosen in the garage, wires it to
 * the minimap, AI manager, dashboard and camera, and starts a countdown sized from the scene's
 * build index. Pause and resume toggle Time.timeScale and the static IsGamePaused flag, and they
 * hide the on-screen controls only if those were visible. GameOverMessage ends the round as a win
 * (1) or a loss (2), freezes the bus and shows the result dialog, and a win banks the round's
 * passenger cash and may unlock the next level. The static flags outlive scene loads, so Start
 * resets them for every level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    public DisableGuiEvent disableguiEvent;
    public GameObject PauseButton;
    public GameObject PauseDialoge;
    public GameObject GameControls;
    public GameObject TimeGameOver;
    public GameObject ScoreGameOver;
    public GameObject GameOverDialoge;
    public GameObject GameOverImage;
    public GameObject Nextbutton;
    public GameObject gamePlayCash;
    public GameObject passangerMissed;
    private GameObject currentCar;
    private bool cacheControls;
    /// <summary>
    /// Static, so it survives scene loads; Start sets both flags back to false.
    /// </summary>
    public static bool IsGamePaused;
    public static bool IsGameOver;
    public Sprite GameOver;
    private Button pausebutton;
    private Timer timer;
    /// <summary>
    /// Shared by every instance and built lazily by InitTimerArray; indexed by 0-based level
    /// number.
    /// </summary>
    public static int[] TimerPerlevel;
    private AudioSource audiosource;
    private AudioClip win;
    private AudioClip buttonclick;
    public GameObject[] Cars;
    /// <summary>
    /// Cash for this round only, 250 per passenger; it is added to TotalReward only on a win.
    /// </summary>
    private int perpassangeCash;

    public delegate void DisableGuiEvent();

    private void Awake()
    {
    }

    private void Start()
    {
        ActiveSelectedCar();
        GameCallBackFlag.gamePlayStarted = true;
        audiosource = transform.gameObject.AddComponent<AudioSource>();
        audiosource.rolloffMode = AudioRolloffMode.Linear;
        win = (AudioClip)Resources.Load("Sounds/win", typeof(AudioClip));
        buttonclick = Resources.Load("Sounds/ButtonClick", typeof(AudioClip)) as AudioClip;
        IsGameOver = false;
        IsGamePaused = false;
        pausebutton = PauseButton.GetComponent<Button>();
        GameObject timerObject = new GameObject("Timer");
        timer = timerObject.AddComponent<Timer>();
        adstest.Instance.HideFacebookBanner();
        // The level index is the build index minus 3. The scene at build index 3 therefore gets
        // TimerPerlevel[0], which is 400.
        createTimer(InitTimerArray(Application.loadedLevel - 3));
    }

    private void ActiveSelectedCar()
    {
        foreach (GameObject car in Cars)
        {
            // The garage saves Carname as a 1-based index string, so its bus at index 0 matches an
            // object named Bus1.
            if (car.name == "Bus" + PlayerPrefs.GetString("Carname"))
            {
                currentCar = car;
                car.SetActive(true);
                FindObjectOfType<bl_MiniMap>().m_Target = car.gameObject;
                AIContoller.manager.player = car.transform;
                FindObjectOfType<RCC_DashboardInputs>().currentCarController = car.GetComponent<RCC_CarControllerV3>();
                car.GetComponent<RCC_CarControllerV3>().canControl = true;
                FindObjectOfType<RCC_Camera>().SetPlayerCar(car.gameObject);
            }
            else
            {
                // Unselected buses are not deactivated here; only their parking component is
                // disabled.
                car.GetComponent<parking>().enabled = false;
            }
        }
    }

    public void PauseGame()
    {
        if (!IsGameOver)
        {
            GameCallBackFlag.gamePlayStarted = false;
            adstest.Instance.ShowFaceBookInterstitial();
            pausebutton.interactable = false;
            PauseDialoge.SetActive(true);
            // Records whether the controls were showing, so Disappear brings them back only in
            // that case.
            if (GameControls.activeInHierarchy)
            {
                GameControls.SetActive(false);
                cacheControls = true;
            }
            IsGamePaused = true;
            // timeScale persists across scene loads, so resume, restart, next and menu all set it
            // back to 1.
            Time.timeScale = 0f;
        }
    }

    public void ResumeGame()
    {
        pausebutton.interactable = true;
        GameCallBackFlag.gamePlayStarted = true;
        Time.timeScale = 1f;
        Disappear();
    }

    private void Disappear()
    {
        PauseDialoge.SetActive(false);
        if (cacheControls)
        {
            GameControls.SetActive(true);
        }
        cacheControls = false;
        IsGamePaused = false;
    }

    public void RestartGame()
    {
        audiosource.PlayOneShot(buttonclick);
        Time.timeScale = 1f;
        // Reloading the scene reruns Start, which resets the static flags and builds a fresh
        // timer.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void NextButton()
    {
        GameCallBackFlag.gamePlayStarted = false;
        audiosource.PlayOneShot(buttonclick);
        // Level selection and the garage read FTG == 1, show one interstitial and clear the flag
        // to 0.
        PlayerPrefs.SetInt("FTG", 1);
        adstest.Instance.ShowFaceBookBanner();
        adstest.Instance.ShowChartBoost();
        RateUSDialog.UpdatePrefs();
        Time.timeScale = 1f;
        // Loads build index 1, the same scene the main menu's play button opens.
        SceneManager.LoadScene(1);
    }

    public void MainMenuButton()
    {
        GameCallBackFlag.gamePlayStarted = false;
        audiosource.PlayOneShot(buttonclick);
        adstest.Instance.ShowFaceBookBanner();
        adstest.Instance.Show_Applovin_interstitial();
        PlayerPrefs.SetInt("FTG", 1);
        Time.timeScale = 1f;
        Application.LoadLevel(0);
    }

    private Timer createTimer(int time)
    {
        timer.SetTimeDuration(time);
        timer.Start();
        return timer;
    }

    public void GameOverMessage(int messageID)
    {
        if (messageID == 1)
        {
            IsGameOver = true;
            timer.pause();
            // disableguiEvent needs a subscriber assigned before a game over, because it is
            // invoked without a null check.
            disableguiEvent.Invoke();
            Createdialoge(null);
            GameControls.SetActive(false);
        }
        if (messageID == 2)
        {
            IsGameOver = true;
            timer.pause();
            disableguiEvent.Invoke();
            Createdialoge(GameOver);
            GameControls.SetActive(false);
        }
        // This runs for every messageID: input is cut and the handbrake is held fully on.
        currentCar.GetComponent<RCC_CarControllerV3>().canControl = false;
        currentCar.GetComponent<RCC_CarControllerV3>().handbrakeInput = 1f;
        GameCallBackFlag.gamePlayStarted = false;
    }

    private void Createdialoge(Sprite obj)
    {
        // A null sprite marks a completed level.
        if (obj == null)
        {
            GameOverDialoge.SetActive(true);
            TimeGameOver.GetComponent<Text>().text = PlayerPrefs.GetInt("Seconds").ToString() + " Sec";
            ScoreGameOver.GetComponent<Text>().text = perpassangeCash.ToString();
            PlayerPrefs.SetInt("TotalReward", PlayerPrefs.GetInt("TotalReward") + perpassangeCash);
            // The scene at build index b sets levels to b-1 unless it is already higher. For
            // example, at b=3 with levels=1, 1 <= 1 holds, so levels becomes 2. Replaying an
            // earlier level never lowers the count.
            if (PlayerPrefs.GetInt("levels", 1) <= Application.loadedLevel - 2)
            {
                PlayerPrefs.SetInt("levels", Application.loadedLevel - 1);
            }
            // Build indices below 7 show Next; from 7 up the button is hidden.
            if (Application.loadedLevel < 7)
            {
                Nextbutton.SetActive(true);
            }
            else
            {
                Nextbutton.SetActive(false);
            }
        }
        else
        {
            GameOverDialoge.SetActive(true);
            TimeGameOver.GetComponent<Text>().text = PlayerPrefs.GetInt("Seconds").ToString() + " Sec";
            // A loss shows the stored total rather than the round's cash, and that cash is not
            // banked.
            ScoreGameOver.GetComponent<Text>().text = PlayerPrefs.GetInt("TotalReward").ToString();
            GameOverImage.GetComponent<Image>().sprite = GameOver;
            Nextbutton.SetActive(false);
        }

        // Flips a stored 0/1 flag at each game over to alternate between two ads. The first time,
        // the unset flag reads 0, becomes 1 and plays the video ad.
        PlayerPrefs.SetInt("toggle", PlayerPrefs.GetInt("toggle") == 0 ? 1 : 0);
        if (PlayerPrefs.GetInt("toggle") == 0)
        {
            adstest.Instance.ShowFaceBookInterstitial();
        }
        else
        {
            StartCoroutine(adstest.Instance.Show_unity_videoAd());
        }
    }

    public void ScoreCalculator()
    {
        perpassangeCash += 250;
        gamePlayCash.GetComponent<Text>().text = perpassangeCash.ToString();
    }

    public void ShowPassangerMissed()
    {
        passangerMissed.gameObject.SetActive(true);
        LeanTween.scale(passangerMissed.GetComponent<RectTransform>(), Vector3.one, 0.4f);
        // Tilts 3 degrees in two ping-pong loops. On completion it hides the popup and resets its
        // scale to 0.5, so the next call grows it to 1 again.
        LeanTween.rotate(passangerMissed.GetComponent<RectTransform>(), 3f, 0.4f).setLoopPingPong(2).setOnComplete(() =>
        {
            passangerMissed.gameObject.SetActive(false);
            passangerMissed.GetComponent<RectTransform>().localScale = new Vector3(0.5f, 0.5f, 1f);
        });
    }

    /// <summary>
    /// Returns the countdown for a 0-based level index and builds the shared table on first use.
    /// Level selection also calls it to label its buttons. Valid indices are 0 to 9.
    /// </summary>
    public static int InitTimerArray(int currentLevelTime)
    {
        if (TimerPerlevel == null)
        {
            TimerPerlevel = new int[] { 400, 500, 600, 700, 800, 170, 160, 160, 160, 160 };
        }
        return TimerPerlevel[currentLevelTime];
    }
}
