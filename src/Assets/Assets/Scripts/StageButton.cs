/*
 * Stage select button. Each frame it locks itself when its stage is above maxStage, read from the
 * StageScene on the object named Face. An unlocked click stores stage under NowStage and fades
 * into IngameScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StageButton : MonoBehaviour {

	public int stage;
	public bool block;
	int maxStage;
	public Sprite lockImage;

	public GameObject fadeOut;

	private bool sceneLoading;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		maxStage = GameObject.Find("Face").GetComponent<StageScene>().maxStage;

		// Nothing here sets block back to false, so once set it stays set. For example, with
		// maxStage 3, stages 4 and up show lockImage and ignore clicks.
		if(maxStage < stage){
			block = true;
		}

		if(block){
			transform.GetComponent<Image> ().sprite = lockImage;
		}

		if(sceneLoading){
			LoadSceneWithFadeOut("IngameScene");
		}
	}

	public void Click(){
		if (!block) {
			sceneLoading = true;
			PlayerPrefs.SetInt ("NowStage", stage);
		}

	}

	void LoadSceneWithFadeOut(string sceneName){

		if(!fadeOut.activeSelf){
			fadeOut.SetActive(true);
		}

		// Alpha grows by 0.02 per frame, about 50 frames from 0 before the scene loads.
		if(fadeOut.GetComponent<Image>().color.a < 1){
			fadeOut.GetComponent<Image>().color = new Color (fadeOut.GetComponent<Image>().color.r,fadeOut.GetComponent<Image>().color.g,
				fadeOut.GetComponent<Image>().color.b,fadeOut.GetComponent<Image>().color.a+0.02f);
		}else{
			SceneManager.LoadScene(sceneName);
		}
	}
}
