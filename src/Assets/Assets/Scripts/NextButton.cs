/*
 * Advances to the next stage when the button is released. MouseDown and MouseUp swap the sprite,
 * and MouseUp does the work: it raises the PlayerPrefs stage counters and resets the move buttons
 * and result panels through UIManager. It then swaps the current stage for its StageManager's
 * nextStage, resets the player and deletes every Line-tagged object.
 */
using UnityEngine;
using UnityEngine.UI;

public class NextButton : MonoBehaviour {

	public Sprite defaultImage;
	public Sprite pushedImage;
	public GameObject UIManager;


	// Use this for initialization
	void Start () {
		UIManager = GameObject.Find("UIManager");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void MouseDown(){
		GetComponent<Image>().sprite = pushedImage;
	}
	
	public void MouseUp(){
		GetComponent<Image>().sprite = defaultImage;

		//StageのLockの解除(このステージの時点で)
		if(PlayerPrefs.GetInt("Stage") <= PlayerPrefs.GetInt("NowStage")){
			// Stage is raised only when it is not ahead of NowStage. With Stage 3 and NowStage 3,
			// both become 4. With Stage 5 and NowStage 2, only NowStage moves, to 3.
			PlayerPrefs.SetInt("Stage",PlayerPrefs.GetInt("NowStage") + 1);
			PlayerPrefs.SetInt("NowStage", PlayerPrefs.GetInt("NowStage") + 1);
		}else{
			PlayerPrefs.SetInt("NowStage",PlayerPrefs.GetInt("NowStage") + 1);
		}

		//ボタンの初期化
		if(UIManager.GetComponent<UIManager>().buttons.transform.GetChild(0).GetComponent<LeftmoveButton>().pushed){
			UIManager.GetComponent<UIManager>().buttons.transform.GetChild(0).GetComponent<LeftmoveButton>().pushed = false;
		}
		if(UIManager.GetComponent<UIManager>().buttons.transform.GetChild(1).GetComponent<RightmoveButton>().pushed){
			UIManager.GetComponent<UIManager>().buttons.transform.GetChild(1).GetComponent<RightmoveButton>().pushed = false;
		}
		if(!UIManager.GetComponent<UIManager>().buttons.activeSelf){
			UIManager.GetComponent<UIManager>().buttons.SetActive (true);
		}
		if(!UIManager.GetComponent<UIManager>().stopButton.activeSelf){
			UIManager.GetComponent<UIManager>().stopButton.SetActive (true);
		}
		//UIを元に戻す
		if (UIManager.GetComponent<UIManager> ().clearUI.activeSelf) {
			UIManager.GetComponent<UIManager> ().clearUI.SetActive (false);
		}
		if (UIManager.GetComponent<UIManager> ().deadUI.activeSelf) {
			UIManager.GetComponent<UIManager> ().deadUI.SetActive (false);
		}

		//オブジェクトを消して作成
		GameObject currentStage = GameObject.Find ("Clear").transform.parent.gameObject;
		// The current stage is the parent of the active object named Clear. The next stage is
		// spawned at the origin before the old one is destroyed.
		GameObject stage = Instantiate (currentStage.GetComponent<StageManager>().nextStage, Vector3.zero, Quaternion.identity);
		// Dropping the (Clone) suffix keeps the name equal to the prefab's, which name lookups
		// such as the one in RestartButton rely on.
		stage.transform.name = stage.transform.name.Replace ("(Clone)", "");
		Destroy (currentStage);

		GameObject.Find ("Player").GetComponent<PlayerManager> ().Reset ();
		GameObject[] line = GameObject.FindGameObjectsWithTag("Line");
		for (int i = 0; i<line.Length; i++) {
			Destroy(line[i].transform.gameObject);
		}



	}


}
