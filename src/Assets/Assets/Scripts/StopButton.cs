using UnityEngine;

public class StopButton : MonoBehaviour {

	public GameObject buttons;
	public GameObject stopUI;

	// Use this for initialization
	void Start () {
	

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Click(){
		buttons.transform.gameObject.SetActive (false);
		transform.gameObject.SetActive (false);
		stopUI.gameObject.SetActive (true);
		Camera.main.GetComponent<GamaManager> ().stopped = true;
	}
}
