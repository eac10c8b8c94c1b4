/*
 * Drives the player's attack from a UI button. Click starts an attack and resolves its hit
 * immediately with a single raycast. Update then holds animation state 4 until the animator's
 * current clip has played through, and clears PlayerManager.isAttack. That flag is what lets the
 * next Click go through.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttackButton : MonoBehaviour
{
	GameObject player;
	public Sprite defaultImage;
	public Sprite pushedImage;
	private float attackTimer;
	public float delayTimer;
	private float attackDelay;

	void Start ()
	{
		player = GameObject.Find ("Player");

		attackDelay = 0.0f;
		delayTimer = attackDelay;
	}

	void Update ()
	{
		// delayTimer counts up only while it is at or below attackDelay. It is reset to zero when
		// an attack ends, and Click needs it to have reached attackDelay again.
		if (delayTimer <= attackDelay) {
			delayTimer += Time.deltaTime;
		}
		if (player.GetComponent<PlayerManager> ().isAttack) {
			player.GetComponent<PlayerManager> ().SetAS (4);
			attackTimer += Time.deltaTime;
			// The attack lasts one playthrough of the animator's current layer-0 state, measured
			// by attackTimer summing frame times.
			if (attackTimer >= player.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).length) {
				delayTimer = 0.0f;
				attackTimer = 0.0f;
				player.GetComponent<PlayerManager> ().isAttack = false;
				player.GetComponent<PlayerManager> ().SetAS (0);
			}
		}
	}

	public void MouseDown ()
	{
		GetComponent<Image> ().sprite = pushedImage;
	}

	public void MouseUp ()
	{
		GetComponent<Image> ().sprite = defaultImage;
	}

	public void Click ()
	{
		if (!player.GetComponent<PlayerManager> ().isAttack && delayTimer >= attackDelay) {
			player.GetComponent<PlayerManager> ().SetAS (4);
			player.GetComponent<PlayerManager> ().isAttack = true;

			// The collider size is scaled by local scale. For example, a 1 by 2 collider at scale
			// 1.5 gives 1.5 by 3, so the ray starts 1.5 above the player's position and reaches 3
			// units.
			Vector2 boxSize = new Vector2 (player.GetComponent<BoxCollider2D> ().size.x * player.transform.localScale.x,
				               player.GetComponent<BoxCollider2D> ().size.y * player.transform.localScale.y);
			RaycastHit2D hit;
			int layerMask = 1 << LayerMask.NameToLayer ("Monster");
			// A non-zero y rotation component sends the ray left, and zero sends it right.
			// RightmoveButton sets the rotation to zero while moving right.
			if (player.transform.localRotation.y != 0) {
				hit = Physics2D.Raycast (player.transform.position + new Vector3 (0, boxSize.y / 2, 0), Vector2.left, boxSize.x * 2, layerMask);
				// Only the first Monster-layer object the ray meets is affected. A BossManager
				// target has its hp set straight to zero instead of taking damage.
				if (hit.transform != null && hit.transform.GetComponent<BossManager> ()) {
					hit.transform.GetComponent<BossManager> ().hp = 0;
				}
				if (hit.transform != null && hit.transform.GetComponent<MonsterManager> ()) {
					hit.transform.GetComponent<MonsterManager> ().Attacked (player.GetComponent<PlayerManager> ().damage, Vector2.left);
				}
			} else {
				hit = Physics2D.Raycast (player.transform.position + new Vector3 (0, boxSize.y / 2, 0), Vector2.right, boxSize.x * 2, layerMask);
				if (hit.transform != null && hit.transform.GetComponent<MonsterManager> ()) {
					hit.transform.GetComponent<MonsterManager> ().Attacked (player.GetComponent<PlayerManager> ().damage, Vector2.right);
				}
				if (hit.transform != null && hit.transform.GetComponent<BossManager> ()) {
					hit.transform.GetComponent<BossManager> ().hp = 0;
				}
			}
		}
	}
}
