/*
 * Exit button for the clear screen. On release it saves stage progress, restores normal time, and
 * starts a fade. Update advances the fade each frame until the overlay is opaque, then loads
 * StartScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Clear_Exit : MonoBehaviour
{
	public Sprite defaultImage;
	public Sprite pushedImage;
	public GameObject fadeOut;
	bool sceneLoading;

	void Start ()
	{
	}

	void Update ()
	{
		if (sceneLoading) {
			LoadSceneWithFadeOut ("StartScene");
		}
	}

	public void MouseDown ()
	{
		GetComponent<Image> ().sprite = pushedImage;
	}

	public void MouseUp ()
	{
		GetComponent<Image> ().sprite = defaultImage;

		// Unlocks the next stage only if the saved progress does not already exceed it. For
		// example, Stage 3 with NowStage 3 becomes 4, while Stage 5 stays 5.
		if (PlayerPrefs.GetInt ("Stage") <= PlayerPrefs.GetInt ("NowStage")) {
			PlayerPrefs.SetInt ("Stage", PlayerPrefs.GetInt ("NowStage") + 1);
		}
		Time.timeScale = 1;
		sceneLoading = true;
	}

	void LoadSceneWithFadeOut (string sceneName)
	{
		if (!fadeOut.activeSelf) {
			fadeOut.SetActive (true);
		}
		// Alpha rises by 0.02 per frame rather than per second, so a fully transparent overlay
		// needs 50 frames before the scene loads.
		if (fadeOut.GetComponent<Image> ().color.a < 1) {
			fadeOut.GetComponent<Image> ().color = new Color (fadeOut.GetComponent<Image> ().color.r,
				fadeOut.GetComponent<Image> ().color.g,
				fadeOut.GetComponent<Image> ().color.b,
				fadeOut.GetComponent<Image> ().color.a + 0.02f);
		} else {
			SceneManager.LoadScene (sceneName);
		}
	}
}
