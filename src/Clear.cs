/*
 * Ends a stage when a collider tagged Player with hp above 0 enters this trigger: it hides
 * UIManager's buttons, stop button and dead UI and shows the clear UI.
 */
using UnityEngine;

public class Clear : MonoBehaviour
{
    public int nowStage;

    public GameObject UIManager;
    // Start is called before the first frame update
    void Start()
    {
        // PlayerPrefs.GetInt returns 0 when NowStage has never been saved.
        nowStage = PlayerPrefs.GetInt("NowStage");
        UIManager = GameObject.Find("UIManager");
    }    

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter2D(Collider2D coll){
        // A player with hp of 0 or less touching this trigger does not clear the stage.
        if(coll.transform.tag == "Player" && coll.transform.GetComponent<PlayerManager>().hp > 0){
            if(UIManager.GetComponent<UIManager>().buttons.activeSelf){
                UIManager.GetComponent<UIManager>().buttons.SetActive(false);
            }
            if(UIManager.GetComponent<UIManager>().stopButton.activeSelf){
                UIManager.GetComponent<UIManager>().stopButton.SetActive(false);
            }
            if(!UIManager.GetComponent<UIManager>().clearUI.activeSelf){
                UIManager.GetComponent<UIManager>().clearUI.SetActive(true);
            }
            if(UIManager.GetComponent<UIManager>().deadUI.activeSelf){
                UIManager.GetComponent<UIManager>().deadUI.SetActive(false);
            }
        }
    }

}
