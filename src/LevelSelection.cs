/*
 * Shows the level grid. On wake it hides one lock for each unlocked level in the stored levels
 * count, slides the panel in and labels each level with its countdown from GameController. A level
 * button only records its index. Select_current_level then checks that index against the unlocked
 * count, saves SelectedLevel and loads build index 2.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelection : MonoBehaviour
{
    public Transform[] locks;
    public Transform loading;
    public Transform levelPanals;
    public AudioClip click;
    private int currentlevel;
    private GameObject previous;
    private GameObject current;
    private int totalunlockedlevels;
    public Transform[] levelTime;

    private void Awake()
    {
        AudioListener.volume = 1f;
        totalunlockedlevels = PlayerPrefs.GetInt("levels", 1);
        // "levels" defaults to 1, so level 0 is always open.
        CheckLocked(totalunlockedlevels);
        LeanTween.move(levelPanals.GetComponent<RectTransform>(), Vector3.zero, 1.5f).setEase(LeanTweenType.easeSpring);
        ShowLevelstime();
    }

    private void Update()
    {
    }

    public void Load_selected(int currentlevel)
    {
        GetComponent<AudioSource>().PlayOneShot(click);
        this.currentlevel = currentlevel;
    }

    public void Select_current_level()
    {
        // The index must be below the unlocked count; with levels=2, only indices 0 and 1 pass.
        if (totalunlockedlevels > currentlevel)
        {
            // Stores the level index plus this scene's build index, and the garage adds 2 to it
            // when it loads the level.
            PlayerPrefs.SetInt("SelectedLevel", currentlevel + SceneManager.GetActiveScene().buildIndex);
            if (PlayerPrefs.GetInt("FTG") == 1)
            {
                adstest.Instance.ShowFaceBookInterstitial();
                PlayerPrefs.SetInt("FTG", 0);
            }
            loading.gameObject.SetActive(true);
            Application.LoadLevel(2);
        }
    }

    public void Button_OK()
    {
        GetComponent<AudioSource>().PlayOneShot(click);
        // Loads the chosen level's offset past this scene directly, with no unlock check.
        SceneManager.LoadScene(currentlevel + SceneManager.GetActiveScene().buildIndex + 1);
        loading.gameObject.SetActive(true);
    }

    public void Load_back_button()
    {
        GetComponent<AudioSource>().PlayOneShot(click);
        SceneManager.LoadScene(0);
    }

    private void CheckLocked(int unlockedlevels)
    {
        // Also bounded by locks.Length, so a larger unlocked count does not overrun the array.
        for (int i = 0; i < unlockedlevels && i < locks.Length; i++)
        {
            locks[i].gameObject.SetActive(false);
        }
    }

    private void ShowLevelstime()
    {
        for (int i = 0; i < levelTime.Length; i++)
        {
            levelTime[i].GetComponent<Text>().text = GameController.InitTimerArray(i).ToString();
        }
    }
}
