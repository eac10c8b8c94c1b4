/*
 * Starts a jump on Space or a UI press when the player's isJump flag is clear, then strengthens it
 * while the input is held. MouseDown zeroes vertical speed and applies an impulse of minPower.
 * Update then keeps scaling upward speed until power passes maxPower or the player stops rising.
 * MouseUp ends the boost.
 */
using UnityEngine;
using UnityEngine.UI;

public class JumpButton : MonoBehaviour
{
	GameObject player;

	bool pushed;
	public float power;
	public float minPower;
	public float maxPower;

	public Sprite defaultImage;
	public Sprite pushedImage;

	void Start ()
	{
		player = GameObject.Find ("Player");
		power = minPower;
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Space)) {
			MouseDown ();
		}
		if (Input.GetKeyUp (KeyCode.Space)) {
			MouseUp ();
		}
		// Power rises by (maxPower - minPower) per second from minPower, so the boost stops after
		// about one second of holding. Upward speed grows by a factor of 1.02 per 1/60 s, whatever
		// the frame rate.
		if (pushed && power <= maxPower && player.GetComponent<Rigidbody2D> ().velocity.y > 0) {
			power += Time.deltaTime * (maxPower - minPower);
			player.GetComponent<Rigidbody2D> ().velocity = new Vector3 (player.GetComponent<Rigidbody2D> ().velocity.x, player.GetComponent<Rigidbody2D> ().velocity.y * Mathf.Pow (1.02f, Time.deltaTime * 60), 0);

		}
	}

	public void MouseDown ()
	{
		if (!player.GetComponent<PlayerManager> ().isJump) {
			player.GetComponent<PlayerManager> ().isJump = true;
			pushed = true;
			power = minPower;
			// Clearing vertical speed first means the impulse gives the same lift whatever the
			// current vertical speed.
			player.GetComponent<Rigidbody2D> ().velocity = new Vector3 (player.GetComponent<Rigidbody2D> ().velocity.x, 0, 0);
			player.GetComponent<Rigidbody2D> ().AddForce (Vector2.up * power, ForceMode2D.Impulse);

			GetComponent<Image> ().sprite = pushedImage;
		}
	}

	public void MouseUp ()
	{
		pushed = false;
		GetComponent<Image> ().sprite = defaultImage;
	}
}
