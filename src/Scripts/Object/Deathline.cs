/*
 * Deactivates its own GameObject on colliding with anything tagged Deathline.
 */
using UnityEngine;

public class Deathline : MonoBehaviour
{
	void Start ()
	{
	}

	void Update ()
	{
	}

	void OnCollisionEnter2D (Collision2D coll)
	{
		if (coll.transform.tag == "Deathline") {
			transform.gameObject.SetActive (false);
		}
	}
}
