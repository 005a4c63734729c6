/*
 * Handles the in-game pause menu and control settings. A static paused flag is raised by the pause
 * button and cleared by resume, restart and home. A Controls value in PlayerPrefs (1 steering, 2
 * left/right buttons, default 2) chooses which input widgets are shown. Restart reloads the
 * current scene and home loads the main menu, both through coroutines that drive the loading
 * slider.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseMenuScript : MonoBehaviour
{

	public GameObject loading;
	public Slider slider;

	public GameObject PauseDialog;
	/// <summary>
	/// Being static, it outlives scene loads, so Start clears it to keep a reloaded level from
	/// starting paused.
	/// </summary>
	public static bool isGamePaused;

	public GameObject buttonsTick;
	public GameObject steeringTick;
	public GameObject LeftButton;
	public GameObject RightButton;
	public GameObject buttonopotionimage;
	public GameObject steeringoptionimage;
	public GameObject Steering;
    public GameObject cncontrolcamera;
	private bool isplayeractive;


    void Start ()
	{
		isGamePaused = false;
		// Only the tick marks follow the saved choice here; a value other than 1 or 2 leaves both
		// ticks in their scene state.
		int controls = PlayerPrefs.GetInt ("Controls", 2);
		if (controls == 1) {
			steeringTick.SetActive (true);
			buttonsTick.SetActive (false);

		}
		if (controls == 2) {
			steeringTick.SetActive (false);
			buttonsTick.SetActive (true);

		}
	}

	public void ButtonsOptionClicked ()
	{
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();

		steeringTick.SetActive (false);
		buttonsTick.SetActive (true);

		Steering.SetActive (false);
		LeftButton.SetActive (true);
		RightButton.SetActive (true);
		// Saved so the next Start ticks the same option.
		PlayerPrefs.SetInt ("Controls", 2);

	}

	public void SteeringOptionClicked ()
	{
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();

		steeringTick.SetActive (true);
		buttonsTick.SetActive (false);

		Steering.SetActive (true);
		LeftButton.SetActive (false);
		RightButton.SetActive (false);
		PlayerPrefs.SetInt ("Controls", 1);

	}

	public void PauseButtonClicked ()
	{
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		isGamePaused = true;
		PauseDialog.SetActive (true);

	}

	public void ResumeButtonClicked ()
	{
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();

		isGamePaused = false;

		Time.timeScale = 1;
		PauseDialog.SetActive (false);
		AdmobScript.instance.HideBannerView ();
	}

	public void RestartButtonClicked ()
	{
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		Time.timeScale = 1;
		AdmobScript.instance.HideBannerView ();
		isGamePaused = false;
		StartCoroutine (LoadRestart ());
	}

	IEnumerator LoadRestart ()
	{

		// Reloads by the build index of the currently loaded scene, which restarts the level from
		// its initial state.
		AsyncOperation operation = SceneManager.LoadSceneAsync (Application.loadedLevel);
		loading.SetActive (true);
		while (!operation.isDone) {
			slider.value = operation.progress;
			yield return null;
		}
	
	}

	public void HomeButtonClicked ()
	{
		UnityAdsHelper.instance.ShowAd ();
		AdmobScript.instance.HideBannerView ();
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		isGamePaused = false;
		// Time stays frozen only until the main menu's Start sets the scale back to 1.
		Time.timeScale = 0;
		StartCoroutine (LoadMainMenu ());
	}

	IEnumerator LoadMainMenu ()
	{
		AsyncOperation operation = SceneManager.LoadSceneAsync ("MainMenu");
		AdmobScript.instance.HideBannerView ();
		loading.SetActive (true);
		while (!operation.isDone) {
			slider.value = operation.progress;
			yield return null;
		}
	}

}
