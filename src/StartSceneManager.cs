/*
 * Loads MainGame, or GuideScene on the first run while setting the PlayerPrefs flag. A slider
 * shows the progress, and the scene activates only after the slider reaches 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class StartSceneManager : MonoBehaviour {

	public Slider slider;

	private AsyncOperation operation;

	void Start () {

		Application.targetFrameRate = 60;

		StartCoroutine (_load ());
	}

	private IEnumerator _load() {
		if (HasShowGuideScene ()) {
			Debug.Log (">> MainGame");
			operation = Application.LoadLevelAsync ("MainGame");
		} else {
			Debug.Log (">> GuideScene");

			PlayerPrefs.SetInt("ShowGuideScene", 1);
			operation = Application.LoadLevelAsync ("GuideScene");
		}
		operation.allowSceneActivation = false;
		
		// Unity holds progress at 0.9 while activation is off, so the slider follows progress up
		// to 0.9 and then fills the rest on its own.
		while (slider.value < 0.9f) {
			yield return null;
			
			while (slider.value < operation.progress) {
				slider.value += 0.01f;
				yield return null;
			}
		}
		
		while (slider.value < 1) {
			slider.value += 0.01f;
			yield return null;
		}
		
		slider.value = 1;
		yield return null;
		
		operation.allowSceneActivation = true ;
	}

	private bool HasShowGuideScene() {
		return PlayerPrefs.GetInt ("ShowGuideScene", 0) == 1;
	}
}
