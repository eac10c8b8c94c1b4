/*
 * Toggles drawing mode. Entering it enables DrawLine on the DrawingManager object, hides and
 * disables the move, attack and jump buttons and the tutorial image, and swaps this button's
 * images to their pushed sprites. A second click undoes all of this, but only while DrawLine
 * reports no stroke in progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawingButton : MonoBehaviour
{
	/// <summary>
	/// Not changed here. DrawingButtonCover reads it once at Start as the full gauge and every
	/// frame as the current value.
	/// </summary>
	public float drawingGauge;
	GameObject drawing;
	public Sprite defaultImage;
	public Sprite pushedImage;
	public Sprite backgroundDefaultimage;
	public Sprite backgroundPushedimage;
	public Sprite coverDefaultimage;
	public Sprite coverPushedimage;
	public GameObject tutorialUI;

	void Start ()
	{
		drawing = GameObject.Find ("DrawingManager");
	}

	void Update ()
	{
	}

	public void Click ()
	{
		// The enabled state of DrawLine serves as the mode flag itself, so no separate boolean is
		// kept.
		if (!drawing.GetComponent<DrawLine> ().enabled) {
			drawing.GetComponent<DrawLine> ().enabled = true;
			GameObject.Find ("LeftmoveButton").GetComponent<Image> ().enabled = false;
			// Each button loses its Image, so it is no longer drawn or hit by UI raycasts. It also
			// loses its script, so its Update stops running.
			GameObject.Find ("LeftmoveButton").GetComponent<LeftmoveButton> ().enabled = false;
			GameObject.Find ("RightmoveButton").GetComponent<Image> ().enabled = false;
			GameObject.Find ("RightmoveButton").GetComponent<RightmoveButton> ().enabled = false;
			GameObject.Find ("AttackButton").GetComponent<Image> ().enabled = false;
			GameObject.Find ("AttackButton").GetComponent<AttackButton> ().enabled = false;
			GameObject.Find ("JumpButton").GetComponent<Image> ().enabled = false;
			GameObject.Find ("JumpButton").GetComponent<JumpButton> ().enabled = false;

			tutorialUI.GetComponent<Image> ().enabled = false;

			GetComponent<Image> ().sprite = pushedImage;
			// This relies on sibling order: child 0 of the parent gets the background sprite and
			// child 1 gets the cover sprite.
			transform.parent.GetChild (0).GetComponent<Image> ().sprite = backgroundPushedimage;
			transform.parent.GetChild (1).GetComponent<Image> ().sprite = coverPushedimage;
		} else {
			// A click while a line is still being drawn is ignored, so the mode can only be left
			// between strokes.
			if (!GameObject.Find ("DrawingManager").GetComponent<DrawLine> ().isDrawing) {

				drawing.GetComponent<DrawLine> ().enabled = false;
				GameObject.Find ("LeftmoveButton").GetComponent<Image> ().enabled = true;
				GameObject.Find ("LeftmoveButton").GetComponent<LeftmoveButton> ().enabled = true;
				GameObject.Find ("RightmoveButton").GetComponent<Image> ().enabled = true;
				GameObject.Find ("RightmoveButton").GetComponent<RightmoveButton> ().enabled = true;
				GameObject.Find ("AttackButton").GetComponent<Image> ().enabled = true;
				GameObject.Find ("AttackButton").GetComponent<AttackButton> ().enabled = true;
				GameObject.Find ("JumpButton").GetComponent<Image> ().enabled = true;
				GameObject.Find ("JumpButton").GetComponent<JumpButton> ().enabled = true;

				tutorialUI.GetComponent<Image> ().enabled = true;

				GetComponent<Image> ().sprite = defaultImage;
				transform.parent.GetChild (0).GetComponent<Image> ().sprite = backgroundDefaultimage;
				transform.parent.GetChild (1).GetComponent<Image> ().sprite = coverDefaultimage;
			}
		}
	}
}
