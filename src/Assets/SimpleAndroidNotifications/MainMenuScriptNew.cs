/*
 * Runs the main menu: on load it shows a banner ad, plays menu music, signs in to Google Play
 * Games and may open the rate dialog, and its public methods act as button handlers. A launch
 * counter and a rated flag in PlayerPrefs decide when the rate dialog appears. Play goes through
 * LoadAsync, which shows the loading panel and feeds load progress to the slider. Escape and the
 * quit button open the exit dialog instead of quitting directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using UnityEngine.UI;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SceneManagement;

namespace Assets.SimpleAndroidNotifications
{
    public class MainMenuScriptNew : MonoBehaviour
    {		
		/// <summary>
		/// Dialogs and the loading panel are scene objects shown and hidden with SetActive, and
		/// must be assigned in the Inspector.
		/// </summary>
		public GameObject RateUsDialog;
		public GameObject ExitDialog;
		public GameObject loading;
		public Slider slider;
		
        //Awake() function called before Start()
		void Awake ()
		{
			AdsController.instance.ShowBannerTL();
			GameObject.Find("MainMenuSound").GetComponent<AudioSource> ().Play ();

		}
		void Start ()
		{
			// Puts time back to normal speed, because the pause menu's home button sets it to zero
			// before loading this scene.
			Time.timeScale = 1;
			PlayGamesPlatform.Activate ();


			// authenticate user:

			Social.localUser.Authenticate ((bool success) => {
				// The callback runs when sign-in finishes, which can be after Start returns; a
				// failure is only logged.
				if (success) {
					((PlayGamesPlatform)Social.Active).SetGravityForPopups (GooglePlayGames.BasicApi.Gravity.BOTTOM);
				} else {
					Debug.Log ("Login Failed");
				}
			});
			// The counter defaults to 1 and is stored back incremented, so successive launches
			// read 1, 2, 3 and so on. With the modulo check below, the dialog opens on the third,
			// sixth and ninth launch until AlreadyRated becomes 1.
			int launchCount=PlayerPrefs.GetInt("ShowRateDialog",1);
			int alreadyRated=PlayerPrefs.GetInt("AlreadyRated");
			if (alreadyRated == 0 && launchCount%3 == 0) {
				ShowRateDialog ();
			} 
			launchCount++;
			PlayerPrefs.SetInt ("ShowRateDialog",launchCount);
		}


		public void ShowLeaderboard ()
		{
			
			Debug.Log ("learderboard");
			PlayGamesPlatform.Instance.ShowLeaderboardUI (GPGSIds.leaderboard_score); 
		}

		public void ShowAchievement ()
		{
			
			Debug.Log ("Achievements");
			Social.ShowAchievementsUI ();
		}

		public void PlayButtonClicked ()
		{
			AdsController.instance.ShowIntertestial();
			AdmobScript.instance.HideBannerView ();
			GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
			StartCoroutine (LoadAsync ());
		}
		
		IEnumerator LoadAsync()
		{
			
			AsyncOperation operation = SceneManager.LoadSceneAsync ("ModeSelection");
			loading.SetActive (true);
			// The slider follows load progress each frame; once the new scene activates, this
			// object is destroyed and the coroutine ends with it.
			while (!operation.isDone) {
				slider.value = operation.progress;
				yield return null;
			}
		}

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ShowExitDialog();

            }

        }
				
		public void ShowRateDialog ()
		{
			GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
			RateUsDialog.SetActive (true);
		}
				
        public void NewGameButtonClicked()
        {
            GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.monstertruck.race");
        }

		public void LikeButtonClicked ()
		{
			// With this flag set, the check in Start never opens the dialog again;
			// LaterButtonClicked leaves it unset, so the prompt returns three launches later.
			PlayerPrefs.SetInt ("AlreadyRated", 1);
			GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
			RateUsDialog.SetActive (false);
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.examplestudio.stunts.car.driving");
		}

		public void LaterButtonClicked ()
		{
			GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
			RateUsDialog.SetActive (false);
		}

		public void ShowExitDialog ()
		{
			GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
			ExitDialog.SetActive (true);
		}

        public void ExitYesButtonClicked()
        {
            UnityAdsHelper.instance.ShowAd();
            GameObject.Find("buttonclick").GetComponent<AudioSource>().Play();
            Application.Quit();
        }

		public void ExitNoButtonClicked ()
		{
			GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
			ExitDialog.SetActive (false);
		}

		public void QuitButtonClicked ()
		{
			GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
			ShowExitDialog();
		}

		public void MoreAppsButtonClicked ()
		{
			GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
			Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");

		}

    }
}
