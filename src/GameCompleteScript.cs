/*
 * Runs the level-complete screen. On start, if the saved current level is 1, it reports an
 * achievement; a successful report adds 1000 to the saved cash. It then asks the ad controller for
 * an interstitial. The next button raises the saved level counter for mode 2 or mode 3 and loads
 * the next numbered scene, or the main menu once the counter passes the last level. The home
 * button loads the main menu asynchronously and shows its progress on a slider.
 */
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class GameCompleteScript : MonoBehaviour
{

    public GameObject loading;
    public Slider slider;

    private int currentLevel;

    void Start()
    {
        if (PlayerPrefs.GetInt("CurrentLevel") == 1)
        {
            Social.ReportProgress(GPGSIds.achievement_level_1, 100.0f, (bool success) => {
                if (success)
                {
                    // The cash is added inside the callback, so it is paid only when the report
                    // succeeds and only at the moment the callback runs.
                    PlayerPrefs.SetInt("UserCash", PlayerPrefs.GetInt("UserCash") + 1000);
                }
                else
                {
                    Debug.Log("1st achievement Failed");
                }
                
            }); 
        }
        AdsController.instance.ShowIntertestial();
       
    }

    public void NextButtonClicked()
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        // Time.timeScale is global and survives a scene load, so resetting it here keeps the next
        // scene from starting with time stopped.
        Time.timeScale = 1.0f;

        // Only modes 2 and 3 are handled, so any other saved mode leaves this button doing nothing
        // beyond the sound.
        if (PlayerPrefs.GetInt("SelectedMode") == 2)
        {
            var levelCount = PlayerPrefs.GetInt("CurrentLevel", 1);

            levelCount = levelCount + 1;

            PlayerPrefs.SetInt("CurrentLevel", levelCount);

            // Example: a saved 15 becomes 16, fails this check and loads MainMenu, and 16 stays
            // saved.
            if (levelCount <= 15)
            {
                Application.LoadLevel("Level" + levelCount);
            }
            else
            {
                Application.LoadLevel("MainMenu");
            }
        }
        else if (PlayerPrefs.GetInt("SelectedMode") == 3)
        {
            var levelCount = PlayerPrefs.GetInt("CurrentLevelAcrobat", 1);
            levelCount = levelCount + 1;
            PlayerPrefs.SetInt("CurrentLevelAcrobat", levelCount);
            // Acrobat mode stops at 10: a saved 9 becomes 10 and loads "LevelAcrobat10", while 10
            // becomes 11 and returns to the menu.
            if (levelCount <= 10)
            {
                Application.LoadLevel("LevelAcrobat" + levelCount);
            }
            else
            {
                Application.LoadLevel("MainMenu");
            }
        }
    }

    public void HomeButtonClicked()
    {
        UnityAdsHelper.instance.ShowAd();
        AdmobScript.instance.HideBannerView();
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        Time.timeScale = 1.0f;
        StartCoroutine(LoadMainMenu());
    }

    IEnumerator LoadMainMenu()
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync("MainMenu");
        loading.SetActive(true);
        // The slider follows the load each frame until it finishes, and this coroutine ends when
        // the new scene replaces this one.
        while (!(operation.isDone))
        {

            slider.value = operation.progress;

            yield return null;
        }
    }
}
