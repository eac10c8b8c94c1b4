using UnityEngine;
using UnityEngine.UI;

public class CloseButton : MonoBehaviour {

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
		transform.parent.parent.gameObject.SetActive (false);
	}
}
