/*
 * Each mode button stores its number under SelectedMode in PlayerPrefs (1 city stunt, 2 stunt, 3
 * acrobat) and then loads the matching selection scene asynchronously while the slider shows
 * progress. The back button returns to the main menu the same way.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class ModeSelectionScript : MonoBehaviour
{

	public GameObject loading;
	public Slider slider;

	void Start ()
	{
		// The banner goes to the bottom right here; cityStuntMode and the back button hide it
		// before leaving.
		AdsController.instance.ShowBannerBR ();
		GameObject.Find ("ModeSelectionSound").GetComponent<AudioSource> ().Play ();
	}
	
	public void cityStuntMode ()
	{
		AdmobScript.instance.HideBannerView ();
		// The mode is written before the load starts, so it is already stored when the next scene
		// opens.
		PlayerPrefs.SetInt ("SelectedMode", 1);
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		StartCoroutine (LoadBusSelection ());
	}

	public void StuntMode ()
	{
		PlayerPrefs.SetInt ("SelectedMode", 2);
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		StartCoroutine (LoadLevelSelection ());
	}

	public void AcrobatMode ()
	{
		PlayerPrefs.SetInt ("SelectedMode", 3);
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		StartCoroutine (LoadLevelSelectionAcrobat ());
	}

	public void backbuttonclicked ()
	{
		AdmobScript.instance.HideBannerView ();
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		StartCoroutine (LoadMainMenu ());
	}

	IEnumerator LoadMainMenu ()
	{

		AsyncOperation operation = SceneManager.LoadSceneAsync ("MainMenu");
		loading.SetActive (true);
		while (!operation.isDone) {
			slider.value = operation.progress;
			yield return null;
		}
	}

	/// <summary>
	/// All four loaders share this pattern and differ only in the scene name, which must match a
	/// scene added to the build settings.
	/// </summary>
	IEnumerator LoadBusSelection ()
	{

		AsyncOperation operation = SceneManager.LoadSceneAsync ("BusSelection");
		loading.SetActive (true);
		while (!operation.isDone) {
			slider.value = operation.progress;
			yield return null;
		}
	}

	IEnumerator LoadLevelSelection ()
	{

		AsyncOperation operation = SceneManager.LoadSceneAsync ("LevelSelection");
		loading.SetActive (true);
		while (!operation.isDone) {
			slider.value = operation.progress;
			yield return null;
		}
	}

	IEnumerator LoadLevelSelectionAcrobat ()
	{

		AsyncOperation operation = SceneManager.LoadSceneAsync ("LevelSelectionAcrobat");
		loading.SetActive (true);
		while (!operation.isDone) {
			slider.value = operation.progress;
			yield return null;
		}
	}
}
