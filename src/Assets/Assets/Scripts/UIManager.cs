using UnityEngine;

public class UIManager : MonoBehaviour {

	public GameObject buttons;
	public GameObject stopButton;
	public GameObject stopButtonPopUp;

	public GameObject clearUI;
	public GameObject deadUI;
	public GameObject LastUI;

	public GameObject tutorialUI;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
