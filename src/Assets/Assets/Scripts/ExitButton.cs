/*
 * Returns to StartScene. Release resets the time scale and sets a flag, and from then on Update
 * fades an overlay in by one step per frame, loading the scene once it is opaque.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ExitButton: MonoBehaviour{
	
	public Sprite defaultImage;
	public Sprite pushedImage;

	public GameObject fadeOut;

	private bool sceneLoading;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if(sceneLoading){
			LoadSceneWithFadeOut("StartScene");
		}
	}

	public void MouseDown(){
		GetComponent<Image>().sprite = pushedImage;
	}
	
	public void MouseUp(){
		GetComponent<Image>().sprite = defaultImage;
		// The time scale is put back to 1 before leaving; the fade steps per frame either way.
		Time.timeScale = 1;
		sceneLoading = true;
	}

	void LoadSceneWithFadeOut(string sceneName){

		if(!fadeOut.activeSelf){
			fadeOut.SetActive(true);
		}

		// Alpha rises by 0.02 per frame, so starting from 0 it takes about 50 frames to reach 1
		// and load the scene.
		if(fadeOut.GetComponent<Image>().color.a < 1){
			fadeOut.GetComponent<Image>().color = new Color (fadeOut.GetComponent<Image>().color.r,fadeOut.GetComponent<Image>().color.g,
				fadeOut.GetComponent<Image>().color.b,fadeOut.GetComponent<Image>().color.a+0.02f);
		}else{
			SceneManager.LoadScene(sceneName);
		}
	}
}
