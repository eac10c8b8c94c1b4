/*
 * Shows or hides a group of pieces together by toggling both the SpriteRenderer and the
 * BoxCollider2D of each assigned child. Hidden pieces are neither drawn nor collided with, and
 * every child needs both components.
 */
using UnityEngine;

public class HiddenGround : MonoBehaviour
{
	public GameObject[] children;

	void Start ()
	{
		
	}

	void Update ()
	{
	}

	public void Visible ()
	{
		for (int i = 0; i < children.Length; i++) {
			children [i].transform.GetComponent<SpriteRenderer> ().enabled = true;
			children [i].transform.GetComponent<BoxCollider2D> ().enabled = true;
		}
	}

	public void Invisible ()
	{
		for (int i = 0; i < children.Length; i++) {
			children [i].transform.GetComponent<SpriteRenderer> ().enabled = false;
			children [i].transform.GetComponent<BoxCollider2D> ().enabled = false;
		}
	}
}
