/*
 * When a living player enters this 2D trigger, releases both on-screen move buttons, switches the
 * camera to its boss view, starts boss music, then destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

//ボス戦前のカメラとプレイヤー操作の固定
public class ViewChange : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        // A player with hp of 0 or less triggers nothing.
        if (coll.transform.tag == "Player" && coll.transform.GetComponent<PlayerManager>().hp > 0)
        {
            //左ボタン
            GameObject.Find("LeftmoveButton").GetComponent<LeftmoveButton>().pushed = false;
            // Restoring the default sprite keeps the button's look matching its cleared pushed
            // state.
            GameObject.Find("LeftmoveButton").GetComponent<Image>().sprite = GameObject.Find("LeftmoveButton").GetComponent<LeftmoveButton>().defaultImage;
            //右ボタン
            GameObject.Find("RightmoveButton").GetComponent<RightmoveButton>().pushed = false;
            GameObject.Find("RightmoveButton").GetComponent<Image>().sprite = GameObject.Find("RightmoveButton").GetComponent<RightmoveButton>().defaultImage;
            //カメラ
            Camera.main.GetComponent<CameraMove>().SetBossview();
            Camera.main.GetComponent<GamaManager>().PlayBossBGM();
            // Destroying this object means the sequence runs only once.
            Destroy(this.transform.gameObject);
        }
    }

}
