/*
 * Every cycle seconds, spawns an obstacle at this object's position. It reuses the first inactive
 * child before instantiating a new child. The timer starts at cycle, so the first spawn happens on
 * the first frame.
 */
using UnityEngine;

public class Drop : MonoBehaviour
{
	void Start ()
	{
		this.timer = this.cycle;
	}
	
	void Update ()
	{
		timer += Time.deltaTime;
		if (timer >= this.cycle) {
			bool reused = false;
			for (int i = 0; i < transform.childCount; i++) {
				if (!transform.GetChild (i).transform.gameObject.activeSelf) {
					reused = true;
					transform.GetChild (i).transform.position = transform.position;
					transform.GetChild (i).transform.gameObject.SetActive (true);
					break;
				}
			}
			if (!reused) {
				GameObject go = Instantiate (obstacle, transform.position, Quaternion.identity);
				go.transform.parent = transform;
				go.transform.name = go.transform.name.Replace ("(Clone)", "");
			}

			timer = 0.0f;
		}
	}

	public GameObject obstacle;
	private float timer;
	public float cycle;
}
