/*
 * When a Player with hp above 0 enters this trigger, it switches the UI to LastUI, hiding the
 * buttons, stop button, clear panel and dead panel if they are showing.
 */
using UnityEngine;

public class LastClear : MonoBehaviour {

	public GameObject UIManager;


	// Use this for initialization
	void Start () {
		// The manager is found by the object name UIManager when the scene starts.
		UIManager = GameObject.Find ("UIManager");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D coll){
		if(coll.transform.tag == "Player"){
			// A player entering with hp of 0 or less leaves the UI unchanged.
			if (coll.transform.gameObject.GetComponent<PlayerManager>().hp > 0) {
				// Each panel is changed only when its state differs, so entering again has no
				// further effect.
				if (UIManager.GetComponent<UIManager>().buttons.activeSelf) {
					UIManager.GetComponent<UIManager>().buttons.SetActive (false);
				}
				if (UIManager.GetComponent<UIManager>().stopButton.activeSelf) {
					UIManager.GetComponent<UIManager>().stopButton.SetActive (false);
				}
				if (UIManager.GetComponent<UIManager>().clearUI.activeSelf) {
					UIManager.GetComponent<UIManager>().clearUI.SetActive (false);
				}
				if (UIManager.GetComponent<UIManager>().deadUI.activeSelf) {
					UIManager.GetComponent<UIManager>().deadUI.SetActive (false);
				}
				if(!UIManager.GetComponent<UIManager>().LastUI.activeSelf){
					UIManager.GetComponent<UIManager>().LastUI.SetActive (true);
				}
			}
		}
	}
}
