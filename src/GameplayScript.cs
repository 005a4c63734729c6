/*
 * Runs a single level. The scene starts frozen at Time.timeScale 0 until the start button sets it
 * to 1 and marks the game as started. Update then counts the level timer down and shows the fail
 * dialog when the timer reaches zero. ShowGameComplete pays 200 times the level number into the
 * saved cash and unlocks the next level if the finished one was the highest unlocked. It then
 * reports the cash total as a score. The static isGameStarted and isGameComplete flags, read
 * together with PauseMenuScript.isGamePaused, decide which timer branch runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayScript : MonoBehaviour
{

    public GameObject[] GameButtons;

    /// <summary>
    /// Static fields keep their value across scene loads, which is why Start resets both flags for
    /// each level.
    /// </summary>
    public static bool isGameStarted = false;

    public static bool isGameComplete = false;
	 
    //TimeInfo

    public Text TimeText;

    /// <summary>
    /// Starting countdown in seconds. Start copies it into currentTime, and the display shows it as
    /// minutes and seconds.
    /// </summary>
    public float LevelTime;

    private float currentTime;

    //GameCompleteDialog

    public GameObject GameCompleteDialog;

    public GameObject GameFailDialog;

    public Text RewardText;

    public GameObject completeText;

    public GameObject pausedialouge;

    public GameObject nitrobutton;

    public GameObject resetbutton;

    public AudioSource nitrobuttonsound;
    public GameObject addbutton;
    public int cash;
    int currentMode;

    void Awake()
    {
        AdsController.instance.ShowBannerTL();
    }
    // Use this for initialization
    void Start()
    {
        // With time frozen, the countdown and physics stay still until StartButtonClicked sets the
        // scale back to 1.
        Time.timeScale = 0f;
        currentMode = PlayerPrefs.GetInt("SelectedMode");
        if (currentMode == 1)
        {
            nitrobutton.SetActive(true);
            // GameObject.Find returns only active objects, so "nitrobar" must be active in the
            // scene when mode 1 starts.
            GameObject.Find("nitrobar").SetActive(false);
        }
        else if (currentMode == 2)
            nitrobutton.SetActive(false);
        else if (currentMode == 3)
            nitrobutton.SetActive(false);

        isGameStarted = false;
        isGameComplete = false;

        //Set Level Time

        currentTime = LevelTime;
    }

    public void StartButtonClicked()
    {
        Time.timeScale = 1f;
        isGameStarted = true;
        ShowGameButtons();
    }

    public void HideGameButtons()
    {
        foreach (GameObject go in GameButtons)
        {
            go.SetActive(false);
        }
    }

    public void ShowGameButtons()
    {
        foreach (GameObject go in GameButtons)
        {
            go.SetActive(true);
        }

        // The Controls setting defaults to 2. A value of 1 hides the first two buttons and 2 hides
        // the third, while any other value leaves all of them shown. GameButtons needs at least
        // three entries for these indexes.
        var controls = PlayerPrefs.GetInt("Controls", 2);

        if (controls == 1)
        {
            GameButtons[0].SetActive(false);
            GameButtons[1].SetActive(false);
        }
        else if (controls == 2)
        {
            GameButtons[2].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

        //UpdateLevelTime

        if (isGameStarted && currentTime > 0f && !PauseMenuScript.isGamePaused)
        {
            // Once currentTime drops to zero, the next branch calls ShowGameOver once, because
            // that call sets isGameComplete. While the game is paused, neither branch runs.
            currentTime -= Time.deltaTime;

            TimeText.text = ToMinuteSeconds(currentTime);
        }
        else if (isGameStarted && !isGameComplete && currentTime <= 0f && !PauseMenuScript.isGamePaused)
        {
            ShowGameOver();
        }
    
    }

    public void ShowGameOver()
    {
        // This flag is set first so that Update stops reaching the game-over branch on the
        // following frames.
        isGameComplete = true;
        HideGameButtons();
        GameFailDialog.SetActive(true);
		GameObject.Find ("GPSound").GetComponent<AudioSource> ().Stop ();
		GameObject.Find ("LevelFailsound").GetComponent<AudioSource> ().Play ();

    }

    public void ShowAdGameComplete()
    {
        // Invoke counts scaled time, so this 2 s delay only passes while Time.timeScale is above
        // zero. The level counts as complete now, so the countdown can't fail it during the delay.
        isGameComplete = true;
        Invoke("ShowGameComplete", 2);
    }

    public void ShowAdGamefail()
    {
        // The fail dialog waits 2 seconds of scaled time, the same kind of delay as
        // ShowAdGameComplete.
        Invoke("ShowGameOver", 2);
    }    

    public void ShowGameComplete()
    {
        completeText.SetActive(false);
        // In any other mode neither branch runs, so no reward is paid and the cash field keeps its
        // previous value when reported.
        if (PlayerPrefs.GetInt("SelectedMode") == 2)
        {
            var totalLevelCount = PlayerPrefs.GetInt("totalLevels", 1);
            var CurrentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
            cash = PlayerPrefs.GetInt("UserCash");
            // Example: finishing level 3 pays 600, so a saved cash of 1000 becomes 1600 and
            // RewardText shows "600".
            cash = cash + (200 *CurrentLevel);
            RewardText.text = 200 * CurrentLevel + "";
            PlayerPrefs.SetInt("UserCash", cash);

            // Only finishing the highest unlocked level raises the count, so replaying an earlier
            // level changes nothing. Example: with totalLevels at 4, finishing level 4 saves 5.
            if (CurrentLevel == totalLevelCount)
            {
                totalLevelCount = totalLevelCount + 1;
                PlayerPrefs.SetInt("totalLevels", totalLevelCount);
            }
            Debug.Log(cash);
        }
        else if (PlayerPrefs.GetInt("SelectedMode") == 3)
        {
            var totalLevelCount = PlayerPrefs.GetInt("totalLevelsAcrobat", 1);
            var CurrentLevelAcrobat = PlayerPrefs.GetInt("CurrentLevelAcrobat", 1);
            cash = PlayerPrefs.GetInt("UserCash");
            cash = cash + (200 *CurrentLevelAcrobat);
            RewardText.text = 200 * CurrentLevelAcrobat + "";
            PlayerPrefs.SetInt("UserCash", cash);

            if (CurrentLevelAcrobat == totalLevelCount)
            {
                totalLevelCount = totalLevelCount + 1;
                PlayerPrefs.SetInt("totalLevelsAcrobat", totalLevelCount);
            }
            Debug.Log(cash);
        }

        Debug.Log(cash);
        // The score sent is the whole cash total, not this level's reward, and the result is only
        // logged.
        Social.ReportScore (cash, GPGSIds.leaderboard_score, (bool success) => {
            if (success)
            {
                Debug.Log("Score post Success");
            }
            else
            {
                Debug.Log("Score post Failed");
            } 
        });

        isGameComplete = true;
        HideGameButtons();
        GameCompleteDialog.SetActive(true);
        GameObject.Find("GPSound").GetComponent<AudioSource>().Stop();
        GameObject.Find("LevelCompleteSound").GetComponent<AudioSource>().Play();
    }

    private string ToMinuteSeconds(float time)
    {
        // The casts truncate. Example: 65.8 seconds becomes 65, shown as "1 : 05". A slightly
        // negative last value such as -0.01 truncates to 0 and shows "0 : 00".
        int min = (int)time / 60;
        int sec = (int)time % 60;

        if (sec<10)
        {
            return min + " : " + "0" + sec;
        }

        return min + " : " + sec;
    }

    public void pausebuttonclicked()
    {
        // With the time scale at 0, Time.deltaTime is 0, so the countdown stops even though this
        // method leaves PauseMenuScript.isGamePaused unchanged.
        Time.timeScale = 0;
		pausedialouge.SetActive (true);
    }

    public void NitroButtonClickedDown()
    {
        // Press and release each look up the first active VehicleNitro, and the sound plays only
        // while the button is held.
        FindObjectOfType<VehicleNitro>().NitroButtonClickedDown1();
        nitrobuttonsound.Play();
    }

    public void NitroButtonClickedUp()
    {
        FindObjectOfType<VehicleNitro>().NitroButtonClickedUp1();
        nitrobuttonsound.Stop();
    }

    public void EnjoyableLink(){

        Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.racinggame");
        addbutton.SetActive(false);
    }

    public void Crossbtn(){
        addbutton.SetActive(false);
    }

}
