/*
 * Holds the player's health, jump and attack flags and animation state. Each frame it drives the
 * Animator, checks for ground contact and handles death. Update pushes the current AS to the
 * Animator, then picks rising or falling states unless attacking, then casts a line below the
 * collider to detect landing. When hp is 0 or less, it switches to Dead, moves the player to the
 * DeadPlayer layer and swaps the UI to the dead panel. Other scripts change state through SetAS
 * and isJump, and Reset puts the player back at its start.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
	public int hp;
	public int damage;
	public float moveSpeed;
	public float jumpHeight;
	public bool isJump;
	public bool isAttack;
	Vector2 boxSize;
	public GameObject UIManager;

	public enum AnimationState
	{
		Idle,
		Move,
		JumpUp,
		JumpDown,
		Attack,
		Attacked,
		Dead
	}

	public AnimationState AS;

	void Start ()
	{
		AS = AnimationState.Idle;
		isJump = false;
		this.UIManager = GameObject.Find ("UIManager");
	}

	void Update ()
	{
		// Runs before this frame's state changes, so the Animator receives the state set in the
		// previous frame or by other scripts.
		SetAnimating ();

		// World-space collider size, used to place the ground probe below.
		boxSize = new Vector2 (GetComponent<BoxCollider2D> ().size.x * transform.localScale.x,
			GetComponent<BoxCollider2D> ().size.y * transform.localScale.y);
		
		if (!isAttack) {
			if (isJump) {
				SetAS (2);
			}
			// Falling faster than 2 units per second shows JumpDown even when isJump is false.
			if (GetComponent<Rigidbody2D> ().velocity.y < -2) {
				SetAS (3);
			}
		}

		RaycastHit2D hit;
		int layerMask = 1 << LayerMask.NameToLayer ("Object");
		// The probe is a horizontal line half the scaled width long, centred on x, one full scaled
		// height below position plus offset.y. For example, a width of 1 spans x-0.25 to x+0.25.
		Vector3 start = new Vector3 (transform.position.x - boxSize.x / 4, transform.position.y + transform.GetComponent<BoxCollider2D> ().offset.y - boxSize.y, transform.position.z);
		Vector3 end = new Vector3 (transform.position.x + boxSize.x / 4, transform.position.y + transform.GetComponent<BoxCollider2D> ().offset.y - boxSize.y, transform.position.z);
		hit = Physics2D.Linecast (start, end, layerMask);
		if (hit.transform != null) {
			// A hit counts as landing only when not moving upward, so touching an object while
			// rising does not clear isJump.
			if (transform.GetComponent<Rigidbody2D> ().velocity.y <= 0) {
				isJump = false;
				if (!isAttack) {
					SetAS (0);
				}
				// Landing faster than 16 units per second on anything not tagged Line kills the
				// player.
				if (transform.GetComponent<Rigidbody2D> ().velocity.y < -16 && hit.transform.tag != "Line") {
					hp = 0;
				}
			}
		}

		if (hp <= 0) {
			SetAS (6);
			transform.gameObject.layer = LayerMask.NameToLayer ("DeadPlayer");
			// This block runs every frame while hp stays at 0 or less, so each panel is switched
			// only when it is not already in the wanted state.
			if (this.UIManager.GetComponent<UIManager> ().buttons.activeSelf) {
				this.UIManager.GetComponent<UIManager> ().buttons.SetActive (false);
			}
			if (this.UIManager.GetComponent<UIManager> ().stopButton.activeSelf) {
				this.UIManager.GetComponent<UIManager> ().stopButton.SetActive (false);
			}
			if (this.UIManager.GetComponent<UIManager> ().clearUI.activeSelf) {
				this.UIManager.GetComponent<UIManager> ().clearUI.SetActive (false);
			}
			if (!this.UIManager.GetComponent<UIManager> ().deadUI.activeSelf) {
				this.UIManager.GetComponent<UIManager> ().deadUI.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Maps 0 to 6 onto the enum in declaration order. Any other value leaves AS unchanged.
	/// </summary>
	public void SetAS (int state)
	{
		switch (state) {
		case 0:
			AS = AnimationState.Idle;
			break;
		case 1:
			AS = AnimationState.Move;
			break;
		case 2:
			AS = AnimationState.JumpUp;
			break;
		case 3:
			AS = AnimationState.JumpDown;
			break;
		case 4:
			AS = AnimationState.Attack;
			break;
		case 5:
			AS = AnimationState.Attacked;
			break;
		case 6:
			AS = AnimationState.Dead;
			break;
		default:
			break;
		}
	}

	void OnCollisionEnter2D (Collision2D coll)
	{
		if (coll.transform.tag == "Deathline") {
			hp = 0;
		}
		if (coll.transform.tag == "Rock") {
			hp = 0;
		}
	}

	void SetAnimating ()
	{
		switch (AS) {
		case AnimationState.Idle:
			GetComponent<Animator> ().SetInteger ("AnimationState", (int)AnimationState.Idle);
			break;
		case AnimationState.Move:
			GetComponent<Animator> ().SetInteger ("AnimationState", (int)AnimationState.Move);
			break;
		case AnimationState.JumpUp:
			GetComponent<Animator> ().SetInteger ("AnimationState", (int)AnimationState.JumpUp);
			break;
		case AnimationState.JumpDown:
			GetComponent<Animator> ().SetInteger ("AnimationState", (int)AnimationState.JumpDown);
			break;
		case AnimationState.Attack:
			GetComponent<Animator> ().SetInteger ("AnimationState", (int)AnimationState.Attack);
			break;
		case AnimationState.Attacked:
			GetComponent<Animator> ().SetInteger ("AnimationState", (int)AnimationState.Attacked);
			break;
		case AnimationState.Dead:
			GetComponent<Animator> ().SetInteger ("AnimationState", (int)AnimationState.Dead);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Restores the start position, stops motion, sets hp to 1 and the layer back to Player,
	/// leaving isAttack as it was.
	/// </summary>
	public void Reset ()
	{
		transform.position = new Vector3 (-7.5f, -2.0f, 0);
		transform.GetComponent<Rigidbody2D> ().velocity = Vector3.zero;
		hp = 1;
	
		AS = AnimationState.Idle;
		isJump = false;
		transform.gameObject.layer = LayerMask.NameToLayer ("Player");
	}
}
