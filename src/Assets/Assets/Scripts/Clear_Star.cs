/*
 * Lights up to three stars each frame from the ratio drawingGauge / totaldrawingGauge. It reads
 * that ratio from the DrawingButtonCover on child 1 of child 4 of the UI manager's buttons object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Clear_Star : MonoBehaviour {

	public GameObject UIManager;
	public GameObject[] stars;

	// Use this for initialization
	void Start () {
		UIManager = GameObject.Find ("UIManager");

		for(int i=0;i<stars.Length;i++){
			stars [i].SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// All stars are hidden first in every frame, so a star goes dark again as soon as the
		// ratio drops under its threshold.
		for(int i=0;i<stars.Length;i++) stars [i].SetActive (false);
		// The thresholds are 0.6, 0.35 and 0.1, checked on their own, and stars must hold at least
		// three entries. For example, a ratio of 0.4 fails 0.6 but passes 0.35 and 0.1, lighting
		// stars 1 and 0.
		if(UIManager.GetComponent<UIManager> ().buttons.transform.GetChild (4).
			transform.GetChild (1).transform.gameObject.GetComponent<DrawingButtonCover> ().drawingGauge /
			UIManager.GetComponent<UIManager> ().buttons.transform.GetChild (4).transform.GetChild (1).transform.gameObject.GetComponent<DrawingButtonCover> ().totaldrawingGauge >= 0.6f){

			stars [2].SetActive (true);
		}

		if(UIManager.GetComponent<UIManager> ().buttons.transform.GetChild (4).
			transform.GetChild (1).transform.gameObject.GetComponent<DrawingButtonCover> ().drawingGauge /
			UIManager.GetComponent<UIManager> ().buttons.transform.GetChild (4).transform.GetChild (1).transform.gameObject.GetComponent<DrawingButtonCover> ().totaldrawingGauge >= 0.35f){
			
			stars [1].SetActive (true);
		}

		if(UIManager.GetComponent<UIManager> ().buttons.transform.GetChild (4).
			transform.GetChild (1).transform.gameObject.GetComponent<DrawingButtonCover> ().drawingGauge /
			UIManager.GetComponent<UIManager> ().buttons.transform.GetChild (4).transform.GetChild (1).transform.gameObject.GetComponent<DrawingButtonCover> ().totaldrawingGauge >= 0.1f){
			
			stars [0].SetActive (true);
		}
	}
}
