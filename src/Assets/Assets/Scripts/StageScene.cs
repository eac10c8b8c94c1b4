/*
 * Stage select scene. It reads the highest stage from PlayerPrefs key Stage, rocks this object
 * between 15 and -15 degrees, eases the main camera toward it, and opens UI when a mouse release
 * lands on a 2D collider.
 */
using UnityEngine;

public class StageScene : MonoBehaviour{

	public int maxStage;

	public float timer;
	public bool shake;
	public GameObject UI;

	// Use this for initialization
	void Start () {
		maxStage = PlayerPrefs.GetInt ("Stage");
	}

	// Update is called once per frame
	void Update () {	

		Time.timeScale = 1;
		timer += Time.deltaTime;

		// The timer resets to 0, so the tilt flips every half second and leftover time is dropped.
		if(timer >= 0.5f){
			timer = 0;
			if(shake){
				transform.localRotation = Quaternion.Euler(new Vector3(0,0,15));
				shake = false;
			}else{
				transform.localRotation = Quaternion.Euler(new Vector3(0,0,-15));
				shake = true;
			}

		}

		Vector3 cameraPos = new Vector3 (transform.position.x, transform.position.y, Camera.main.transform.position.z);
		// The factor 5 * deltaTime moves the camera about 8% of the remaining gap per frame at 60
		// fps, so it slows as it nears.
		Camera.main.transform.position = Vector3.Lerp (Camera.main.transform.position, cameraPos, 5 * Time.deltaTime);


		Vector3 mousePosInWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		if (Input.GetMouseButtonUp (0)) {
			
			// A zero-length cast only finds colliders at the cursor point itself.
			RaycastHit2D ray2d = Physics2D.Raycast (mousePosInWorld, Vector2.one, 0);

			if (ray2d.transform != null) {
				if(!UI.transform.gameObject.activeSelf){
					UI.transform.gameObject.SetActive (true);
				}
			}
		}
	
	}
}
