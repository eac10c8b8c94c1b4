/*
 * While held, and while no attack is running, moves the player right at 3 units per second and
 * faces it right. Releasing the button returns the player to animation state 0 unless it is
 * jumping.
 */
using UnityEngine;
using UnityEngine.UI;

public class RightmoveButton : MonoBehaviour
{
	GameObject player;

	public bool pushed;

	public Sprite defaultImage;
	public Sprite pushedImage;

	void Start ()
	{
		player = GameObject.Find ("Player");
		pushed = false;
	}

	void Update ()
	{
		if (pushed && !player.GetComponent<PlayerManager> ().isAttack) {
			RaycastHit2D hit;
			int layerMask = 1 << LayerMask.NameToLayer ("Object");
			// This is a line across the collider's width at the player's centre height, tested
			// against the Object layer. Animation state 1 is set only when the line touches
			// something and the player is not jumping.
			hit = Physics2D.Linecast (player.transform.position + new Vector3 (-player.GetComponent<BoxCollider2D> ().size.x / 2, 0, 0),
				player.transform.position + new Vector3 (player.GetComponent<BoxCollider2D> ().size.x / 2, 0, 0), layerMask);
			player.transform.localPosition += Vector3.right * 3 * Time.deltaTime;
			if (!player.GetComponent<PlayerManager> ().isJump && hit.transform != null) {
				player.GetComponent<PlayerManager> ().SetAS (1);
			}
			player.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
		}
	}

	public void MouseDown ()
	{
		pushed = true;

		// Clears the left button's pushed flag, so a still-held left press stops counting once
		// this one starts.
		if (GameObject.Find ("LeftmoveButton").GetComponent<LeftmoveButton> ().pushed) {
			GameObject.Find ("LeftmoveButton").GetComponent<LeftmoveButton> ().pushed = false;
		}

		GetComponent<Image> ().sprite = pushedImage;
	}

	public void MouseUp ()
	{
		pushed = false;
		GetComponent<Image> ().sprite = defaultImage;
		if (!player.GetComponent<PlayerManager> ().isJump) {
			player.GetComponent<PlayerManager> ().SetAS (0);
		}
	}
}
