/*
 * When the Player enters this trigger, spawns the fairy under the main camera at the camera's x
 * and y with z 10. Once it is shown, the next left click destroys both the fairy and this object.
 */
using UnityEngine;

public class TutorialFairy : MonoBehaviour {

	public GameObject Fairy;
	GameObject fairyDummy;
	bool appeared;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (appeared) {
			if (Input.GetMouseButtonDown (0)) {
				Destroy (fairyDummy.gameObject);
				Destroy (transform.gameObject);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D coll){
		if(coll.transform.name == "Player"){

			fairyDummy = Instantiate(Fairy, 
				new Vector3(0, 0, 10), 
				Quaternion.identity, 
				Camera.main.transform);
			fairyDummy.transform.position = new Vector3(Camera.main.transform.position.x,Camera.main.transform.position.y, 10);

			appeared = true;
		}
	}
}
