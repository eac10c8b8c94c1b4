/*
 * A Player that touches the rock has its hp set to 0. Any Line that touches it is destroyed. A
 * Line whose cost is at least 10 also destroys the rock and spawns each particle prefab for two
 * seconds.
 */
using UnityEngine;

public class Rock : MonoBehaviour
{
	public GameObject[] particles;

	void Start ()
	{
	}

	void Update ()
	{
	}

	void OnCollisionEnter2D (Collision2D coll)
	{
		if (coll.transform.tag == "Player") {
			coll.transform.GetComponent<PlayerManager> ().hp = 0;
		}
		if (coll.transform.tag == "Line") {
			if (coll.transform.GetComponent<LineManager> ().cost >= 10) {
				Destroy (coll.transform.gameObject);
				Destroy (transform.gameObject);
				for (int i = 0; i < particles.Length; i++) {
					GameObject particle = Instantiate (particles [i], transform.position, particles [i].transform.localRotation);
					Destroy (particle, 2f);
				}
			} else {
				Destroy (coll.transform.gameObject);
			}
		}
	}
}
