/*
 * Runs the acrobat-mode level-select screen. On start it reads how many acrobat levels are
 * unlocked, defaulting to 1, and saves the highest of them as CurrentLevelAcrobat. It then enables
 * that many buttons. Clicking a level saves its number and, after a short delay, loads
 * BusSelection asynchronously with a progress slider. The back button loads the main menu the same
 * way. GameCompleteScript and GameplayScript later read the same saved keys.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelectionAcrobatScript : MonoBehaviour
{

    public GameObject loading;
    public Slider slider;

    public List<Button> levelButton = new List<Button>();

    int selectedLevelAcrobat;

    void Awake()
    {
        AdsController.instance.ShowChartBoost();
    }

    // Use this for initialization
    void Start()
    {
        GameObject.Find("LevelSelectionSound").GetComponent<AudioSource>().Play();
        // The Invoke in LevelButtonClicked counts scaled time, so it only fires when the time
        // scale is above zero.
        Time.timeScale = 1.0f;

        var unlockedLevelsAcrobat = PlayerPrefs.GetInt("totalLevelsAcrobat", 1);
        // Example: 3 unlocked gives selectedLevelAcrobat 2, and CurrentLevelAcrobat is saved as 3,
        // the highest unlocked level.
        selectedLevelAcrobat = unlockedLevelsAcrobat - 1;
        PlayerPrefs.SetInt("CurrentLevelAcrobat", selectedLevelAcrobat + 1);
        UnLockLevelsAcrobat(unlockedLevelsAcrobat);
    }

    public void UnLockLevelsAcrobat(int unlockedLevelsAcrobat)
    {
        // Both bounds are needed, so an unlocked count larger than the button list is simply
        // capped. Each enabled button has its first child hidden and becomes clickable.
        for (int i = 0; i < unlockedLevelsAcrobat && i < levelButton.Count; i++)
        {
            levelButton[i].transform.GetChild(0).gameObject.SetActive(false);
            levelButton[i].interactable = true;
        }
    }

    public void LevelButtonClicked(int levelAcrobat)
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        // The number is taken as 1-based, matching the "LevelAcrobat" + n scene names loaded after
        // completion.
        PlayerPrefs.SetInt("CurrentLevelAcrobat", levelAcrobat);
        Invoke("LoadBusSelection", 0.1f);
    }

    public void LoadBusSelection()
    {
        StartCoroutine(LoadBusSelectionAsync());
    }

    IEnumerator LoadBusSelectionAsync()
    {
        // The banner is hidden before the load starts, so it does not stay up over the next scene.
        AdmobScript.instance.HideBannerView();

        AsyncOperation operation = SceneManager.LoadSceneAsync("BusSelection");
        loading.SetActive(true);
        while (!(operation.isDone))
        {

            slider.value = operation.progress;

            yield return null;
        }
    }

    public void SelectButtonClicked()
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
    }

    public void BackButtonClicked()
    {
        AdsController.instance.ShowUnityAds();
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
        StartCoroutine(LoadMainMenuAsync());
    }

    IEnumerator LoadMainMenuAsync()
    {

        AsyncOperation operation = SceneManager.LoadSceneAsync("MainMenu");
        loading.SetActive(true);
        while (!(operation.isDone))
        {

            slider.value = operation.progress;

            yield return null;
        }
    }
}
