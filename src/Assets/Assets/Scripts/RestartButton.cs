/*
 * Rebuilds the current stage when the button is released, as NextButton does but without
 * advancing. Through UIManager it resets the move buttons, controls, pause pop-up and result
 * panels. It then destroys the stage object named from NowStage, spawns stages[NowStage] from the
 * main camera's GamaManager and clears its stopped flag. Finally it resets the player and deletes
 * all Line-tagged objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class RestartButton : MonoBehaviour {

	public Sprite defaultImage;
	public Sprite pushedImage;

	/// <summary>
	/// Start does not look this up as NextButton's does, so it has to be assigned in the Inspector
	/// before MouseUp runs.
	/// </summary>
	public GameObject UIManager;
	public GameObject boss;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void MouseDown(){
		GetComponent<Image>().sprite = pushedImage;
	}
	
	public void MouseUp(){
		GetComponent<Image>().sprite = defaultImage;

		PlayerPrefs.SetInt("NowStage", PlayerPrefs.GetInt("NowStage"));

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
		if(UIManager.GetComponent<UIManager>().stopButtonPopUp.activeSelf){
			UIManager.GetComponent<UIManager>().stopButtonPopUp.SetActive (false);
		}
		//UIを元に戻す
		if (UIManager.GetComponent<UIManager> ().clearUI.activeSelf) {
			UIManager.GetComponent<UIManager> ().clearUI.SetActive (false);
		}
		if (UIManager.GetComponent<UIManager> ().deadUI.activeSelf) {
			UIManager.GetComponent<UIManager> ().deadUI.SetActive (false);
		}

		// The name uses NowStage + 1 while the prefab index uses NowStage. With NowStage 2, the
		// object Stage1-3 is destroyed and stages[2] is spawned.
		Destroy(GameObject.Find ("Stage1-" + (PlayerPrefs.GetInt ("NowStage") + 1).ToString()));


		//オブジェクトを消して作成
		GameObject stagePrefab = Camera.main.GetComponent<GamaManager>().stages[PlayerPrefs.GetInt ("NowStage")];

		if (PlayerPrefs.GetInt ("NowStage") == 9) {
			Camera.main.GetComponent<GamaManager> ().PlayNormalBGM();
		}

		GameObject stage = Instantiate (stagePrefab, Vector3.zero, Quaternion.identity);
		stage.transform.name = stage.transform.name.Replace ("(Clone)", "");
		// Clears the stopped flag that StopButton.Click sets to true.
		Camera.main.GetComponent<GamaManager> ().stopped = false;

		GameObject.Find ("Player").GetComponent<PlayerManager> ().Reset ();
		GameObject[] line = GameObject.FindGameObjectsWithTag("Line");
		for (int i = 0; i<line.Length; i++) {
			Destroy(line[i].transform.gameObject);
		}
	}
}
