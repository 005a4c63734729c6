/*
 * Runs the mode-2 level-select screen. It reads the unlocked count from totalLevels, saves the
 * highest unlocked level as CurrentLevel and enables that many level buttons. Picking a level
 * saves its number and, after 0.1 s of scaled time, loads BusSelection asynchronously while a
 * slider shows progress. The back button loads the main menu the same way. GameplayScript raises
 * totalLevels when the highest level is beaten.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelSelectionScript : MonoBehaviour
{

    public GameObject loading;
    public Slider slider;

    public List<Button> levelButton = new List<Button>();

    int selectedLevel;

    void Awake()
    {
        AdsController.instance.ShowChartBoost();
    }

    // Use this for initialization
    void Start()
    {
        GameObject.Find("LevelSelectionSound").GetComponent<AudioSource>().Play();
        // Gameplay can leave time at 0, and the delayed load below would never fire at that scale.
        Time.timeScale = 1.0f;

        var unlockedLevels = PlayerPrefs.GetInt("totalLevels", 1);
        // Example: totalLevels of 5 gives selectedLevel 4, so CurrentLevel is saved as 5.
        selectedLevel = unlockedLevels - 1;
        PlayerPrefs.SetInt("CurrentLevel", selectedLevel + 1);
        UnLockLevels(unlockedLevels);
    }

    public void UnLockLevels(int unlockedLevels)
    {
        // Buttons past the unlocked count stay as the scene set them. A count larger than the list
        // is capped by the second bound.
        for (int i = 0; i < unlockedLevels && i < levelButton.Count; i++)
        {
            levelButton[i].transform.GetChild(0).gameObject.SetActive(false);
            levelButton[i].interactable = true;
        }
    }

    public void LevelButtonClicked(int level)
    {
        GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();

        // Level numbers are 1-based, matching the "Level" + n scenes loaded by GameCompleteScript.
        PlayerPrefs.SetInt("CurrentLevel", level);
        Invoke("LoadBusSelection", 0.1f);
    }

    public void LoadBusSelection()
    {
        StartCoroutine(LoadBusSelectionAsync());
    }

    IEnumerator LoadBusSelectionAsync()    {
        AdmobScript.instance.HideBannerView();
        
        AsyncOperation operation = SceneManager.LoadSceneAsync("BusSelection");
        loading.SetActive(true);
        while (!(operation.isDone))
        {

            // The value is refreshed each frame until the load is done, and the coroutine ends
            // with this scene.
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
