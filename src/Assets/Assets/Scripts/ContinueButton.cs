/*
 * Resumes play from a pause panel. On release it restores its sprite, shows the buttons and stop
 * button again, hides its parent panel and clears stopped on the main camera's GamaManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinueButton : MonoBehaviour {

	public GameObject buttons;
	public GameObject stopButton;

	public Sprite defaultImage;
	public Sprite pushedImage;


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
		buttons.transform.gameObject.SetActive (true);
		stopButton.transform.  gameObject.SetActive (true);

		transform.parent.gameObject.SetActive (false);
		Camera.main.GetComponent<GamaManager> ().stopped = false;
	}
}
