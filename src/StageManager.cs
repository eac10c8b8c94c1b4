/*
 * Hands this stage's drawing cost to the drawing gauges at start, and each frame shows or hides
 * the tutorial image by stage number and drawing state.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageManager : MonoBehaviour
{
    public GameObject clear;
    public GameObject nextStage;
    public GameObject tutorialUI;
    public float cost;
    // Start is called before the first frame update
    void Start()
    {
        // Both gauges start from the same cost, one as the current gauge and one as the total.
        GameObject.Find("DrawingButton").GetComponent<DrawingButton>().drawingGauge = cost;
        GameObject.Find("Cover").GetComponent<DrawingButtonCover>().totaldrawingGauge = cost;
    }

    // Update is called once per frame
    void Update()
    {
        // Looked up every frame; GameObject.Find skips inactive objects, so nothing happens while
        // TutorialUI is inactive or absent.
        tutorialUI = GameObject.Find("TutorialUI");
        if(tutorialUI != null){
            // On stages 1 and 2 the image shows only while DrawLine on DrawingManager is disabled;
            // on any other stage it is hidden.
            if(PlayerPrefs.GetInt("NowStage") == 1 || PlayerPrefs.GetInt("NowStage") == 2){
                if(tutorialUI.activeSelf){
                    if(GameObject.Find("DrawingManager").GetComponent<DrawLine>().enabled){
                        tutorialUI.GetComponent<Image>().enabled = false;
                    }else{
                        tutorialUI.GetComponent<Image>().enabled = true;
                    }
                }
            }else{
                tutorialUI.GetComponent<Image>().enabled = false;
            }
        }
        
    }
}
