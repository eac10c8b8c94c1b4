/*
 * Fills this image in proportion to the drawing gauge. fillAmount is DrawingButton's current
 * drawingGauge divided by its value at Start, so 30 of 60 gives 0.5.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawingButtonCover : MonoBehaviour
{
	GameObject drawingButton;
	public float totaldrawingGauge;
	public float drawingGauge;

	void Start ()
	{
		drawingButton = GameObject.Find ("DrawingButton");
		totaldrawingGauge = drawingButton.GetComponent<DrawingButton> ().drawingGauge;
		drawingGauge = 0.0f;
	}

	void Update ()
	{
		drawingGauge = drawingButton.GetComponent<DrawingButton> ().drawingGauge;
		GetComponent<Image> ().fillAmount = drawingGauge / totaldrawingGauge;
	}
}
