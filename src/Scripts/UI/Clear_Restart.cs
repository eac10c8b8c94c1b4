/*
 * Handles a restart button from the clear screen. On release it records stage progress in
 * PlayerPrefs, releases both move buttons, restores the playing UI and rebuilds the level
 * hierarchy. It then unpauses, resets the player and removes every Line object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Clear_Restart : MonoBehaviour
{
	public Sprite defaultImage;
	public Sprite pushedImage;
	public GameObject UIManager;

	void Start ()
	{
	}

	void Update ()
	{
	}

	public void MouseDown ()
	{
		GetComponent<Image> ().sprite = pushedImage;
	}

	public void MouseUp ()
	{
		GetComponent<Image> ().sprite = defaultImage;

		// Raises the saved Stage only when it does not exceed NowStage. For example, Stage 3 and
		// NowStage 3 store 4, while Stage 5 and NowStage 3 leave it at 5.
		if (PlayerPrefs.GetInt ("Stage") <= PlayerPrefs.GetInt ("NowStage")) {
			PlayerPrefs.SetInt ("Stage", PlayerPrefs.GetInt ("NowStage") + 1);
		}

		// Children 0 and 1 of buttons must carry LeftmoveButton and RightmoveButton. Clearing
		// pushed keeps the player from moving on its own after the restart.
		if (this.UIManager.GetComponent<UIManager> ().buttons.transform.GetChild (0).GetComponent<LeftmoveButton> ().pushed) {
			this.UIManager.GetComponent<UIManager> ().buttons.transform.GetChild (0).GetComponent<LeftmoveButton> ().pushed = false;
		}
		if (this.UIManager.GetComponent<UIManager> ().buttons.transform.GetChild (1).GetComponent<RightmoveButton> ().pushed) {
			this.UIManager.GetComponent<UIManager> ().buttons.transform.GetChild (1).GetComponent<RightmoveButton> ().pushed = false;
		}

		if (!this.UIManager.GetComponent<UIManager> ().buttons.activeSelf) {
			this.UIManager.GetComponent<UIManager> ().buttons.SetActive (true);
		}
		if (!this.UIManager.GetComponent<UIManager> ().stopButton.activeSelf) {
			this.UIManager.GetComponent<UIManager> ().stopButton.SetActive (true);
		}
		if (this.UIManager.GetComponent<UIManager> ().stopButtonPopUp.activeSelf) {
			this.UIManager.GetComponent<UIManager> ().stopButtonPopUp.SetActive (false);
		}
		if (this.UIManager.GetComponent<UIManager> ().clearUI.activeSelf) {
			this.UIManager.GetComponent<UIManager> ().clearUI.SetActive (false);
		}
		if (this.UIManager.GetComponent<UIManager> ().deadUI.activeSelf) {
			this.UIManager.GetComponent<UIManager> ().deadUI.SetActive (false);
		}

		// The parent of the object named Clear is replaced by a copy at the origin. The copy is
		// renamed so later Find calls by that name still match it.
		GameObject parent = GameObject.Find ("Clear").transform.parent.gameObject;
		GameObject go = Instantiate (parent, Vector3.zero, Quaternion.identity);
		go.transform.name = go.transform.name.Replace ("(Clone)", "");
		Destroy (parent);
		Camera.main.GetComponent<GamaManager> ().stopped = false;
		GameObject.Find ("Player").GetComponent<PlayerManager> ().Reset ();

		// Lines are found by tag across the whole scene, so every Line is removed, not only those
		// under the copied hierarchy.
		GameObject[] lines = GameObject.FindGameObjectsWithTag ("Line");
		for (int i = 0; i < lines.Length; i++) {
			Destroy (lines [i].transform.gameObject);
		}
	}
}
