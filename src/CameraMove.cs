/*
 * Moves the camera in one of three modes chosen by VS each frame. In playerView it eases toward a
 * point ahead of and above the player, on the side the player faces. SetBossview and
 * SetBossClearview switch to scripted sequences, each stepped through its own sub-state and ended
 * by resetting that sub-state to one and returning to playerView. The boss sequence hides the
 * Canvas and pans over the boss, then to a fixed point, then back to the player while revealing
 * the hidden ground; it then shows the Canvas and activates the boss. The clear sequence pans to
 * the same fixed point, breaks the Rock children, returns to the player and switches the music
 * back.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    public GameObject hiddenGround;
    private GameObject player;
    public GameObject Canvas;
    public enum ViewState{
        playerView,
        BossView,
        BossClearview
    }
    /// <summary>
    /// Read by Update every frame; only SetBossview, SetBossClearview and the ends of the two
    /// sequences change it.
    /// </summary>
    public ViewState VS;
    private float aimingSpeed;
    public enum BossviewAction{
        one,
        two,
        three,
        four
    }
    public enum BossClearviewAction{
        one,
        two,
        three
    }
    private BossviewAction BA;
    private BossClearviewAction BCA;
    public bool bossCleared; //ボスエリアのカメラ演出が再生され、ボスが撃破された

    // Start is called before the first frame update
    void Start()
    {
        VS = ViewState.playerView;
        player = GameObject.Find("Player");
        aimingSpeed = 20f;
        BA = BossviewAction.one;
        BCA = BossClearviewAction.one;
    }

    // Update is called once per frame
    void Update()
    {
        if(VS == ViewState.playerView){
            PlayerViewCamera();
        }
        if(VS == ViewState.BossView){
            BossViewCamera();
        }
        if(VS == ViewState.BossClearview){
            BossClearviewCamera();
        }
    }

    void PlayerViewCamera(){
        // The target comes from the collider size scaled by localScale: a 1×2 collider at scale 1
        // puts it 0.5 ahead of and 2.2 above the player's position.
        Vector2 charasize = new Vector2(player.GetComponent<BoxCollider2D>().size.x * player.transform.localScale.x, 
                                        player.GetComponent<BoxCollider2D>().size.y * player.transform.localScale.y);
        Vector3 diff;
        // A y component of 0 in the local rotation quaternion means no turn about Y; any turn,
        // such as 180° to face left, moves the offset to the other side.
        if(player.transform.localRotation.y == 0){
            diff = new Vector3(player.transform.position.x + (charasize.x * 0.5f), 
                               player.transform.position.y + (charasize.y * 1.1f), transform.position.z);
        }else{
            diff = new Vector3(player.transform.position.x - (charasize.x * 0.5f), 
                               player.transform.position.y + (charasize.y * 1.1f), transform.position.z);
        }
        // t = 20 × deltaTime is about 0.33 at 60 fps, so a third of the gap closes per frame;
        // Vector3.Lerp clamps t to 1, so below 20 fps the camera lands on the target at once.
        transform.position = Vector3.Lerp(transform.position, diff, aimingSpeed * Time.deltaTime);
    }   

    public void SetBossview(){
        VS = ViewState.BossView;
    }

    public void SetBossClearview(){
        VS = ViewState.BossClearview;
    }

    void BossViewCamera(){
        // Both lookups run on every frame of the sequence and need objects named HiddenGround and
        // Boss in the scene.
        hiddenGround = GameObject.Find("HiddenGround").transform.gameObject;
        Vector3 boss = GameObject.Find("Boss").transform.position;
        Vector3 diff = Vector3.zero;
        if(BA == BossviewAction.one){
            if(Canvas.transform.gameObject.activeSelf){
                Canvas.transform.gameObject.SetActive(false);
            }
            // First pan: toward a point 12.5 above the boss, easing at t = 0.3 × deltaTime.
            diff = new Vector3(boss.x, boss.y + 12.5f, transform.position.z);
            transform.position = Vector3.Lerp(transform.position, diff, 0.3f * Time.deltaTime);
            // Lerp eases and never lands exactly, so each step advances once the camera is within
            // 2 units; comparing as Vector2 ignores z.
            if(Vector2.Distance(transform.position, new Vector2(diff.x, diff.y)) < 2){
                BA = BossviewAction.two;
            }
        }
        if(BA == BossviewAction.two){
            // Second pan, to the fixed world point (29, 1).
            diff = new Vector3(29, 1, transform.position.z);
            transform.position = Vector3.Lerp(transform.position, diff, 0.3f * Time.deltaTime);
            if(Vector2.Distance(transform.position, new Vector2(diff.x, diff.y)) < 2){
                BA = BossviewAction.three;
            }
        }
        if(BA == BossviewAction.three){
            Vector2 charasize = new Vector2(player.GetComponent<BoxCollider2D>().size.x * player.transform.localScale.x, 
                                        player.GetComponent<BoxCollider2D>().size.y * player.transform.localScale.y);
        
            if(player.transform.localRotation.y == 0){
                diff = new Vector3(player.transform.position.x + (charasize.x * 0.5f), 
                                player.transform.position.y + (charasize.y * 1.1f), transform.position.z);
            }else{
                diff = new Vector3(player.transform.position.x - (charasize.x * 0.5f), 
                                player.transform.position.y + (charasize.y * 1.1f), transform.position.z);
            }
            // Called on every frame of this step while the camera eases back to the same
            // player-relative target PlayerViewCamera uses.
            hiddenGround.GetComponent<HiddenGround>().Visible();
            transform.position = Vector3.Lerp(transform.position, diff, 0.5f * Time.deltaTime);
            if(Vector2.Distance(transform.position, new Vector2(diff.x, diff.y)) < 2){
                BA = BossviewAction.four;
            }
        }
        if(BA == BossviewAction.four){
            if(!Canvas.transform.gameObject.activeSelf){
                Canvas.transform.gameObject.SetActive(true);
            }
            // Resetting BA to one lets the sequence play again if SetBossview is called later.
            BA = BossviewAction.one;
            VS = ViewState.playerView;
            // BossManager.active is set only after the camera is back on the player and the Canvas
            // is shown again.
            GameObject.Find("Boss").GetComponent<BossManager>().active = true;
            if(!hiddenGround.transform.gameObject.activeSelf){
                hiddenGround.transform.gameObject.SetActive(true);
            }
        }
    }

    void BossClearviewCamera(){
        Vector3 diff = Vector3.zero;
        if(BCA == BossClearviewAction.one){
            Debug.Log("1");
            if(Canvas.transform.gameObject.activeSelf){
                Canvas.transform.gameObject.SetActive(false);
            }
            diff = new Vector3(29, 1, transform.position.z);
            transform.position = Vector3.Lerp(transform.position, diff, 0.3f * Time.deltaTime);
            // Within 2.5 units Broken() is called on every child of Rock, on each frame until the
            // 2-unit check moves on, so a child can receive it more than once.
            if(Vector2.Distance(transform.position, new Vector2(diff.x, diff.y)) < 2.5){
                for(int i = 0; i < GameObject.Find("Rock").transform.childCount; i++){
                    GameObject.Find("Rock").transform.GetChild(i).GetComponent<RockWall>().Broken();
                }
            }
            if(Vector2.Distance(transform.position, new Vector2(diff.x, diff.y)) < 2){
                BCA = BossClearviewAction.two;
            }
        }
        if(BCA == BossClearviewAction.two){
            Debug.Log("2");
            Vector2 charasize = new Vector2(player.GetComponent<BoxCollider2D>().size.x * player.transform.localScale.x, 
                                        player.GetComponent<BoxCollider2D>().size.y * player.transform.localScale.y);
        
            if(player.transform.localRotation.y == 0){
                diff = new Vector3(player.transform.position.x + (charasize.x * 0.5f), 
                                player.transform.position.y + (charasize.y * 1.1f), transform.position.z);
            }else{
                diff = new Vector3(player.transform.position.x - (charasize.x * 0.5f), 
                                player.transform.position.y + (charasize.y * 1.1f), transform.position.z);
            }
            transform.position = Vector3.Lerp(transform.position, diff, 0.5f * Time.deltaTime);
            if(Vector2.Distance(transform.position, new Vector2(diff.x, diff.y)) < 2){
                BCA = BossClearviewAction.three;
            }
        }
        if(BCA == BossClearviewAction.three){
            Debug.Log("3");
            if(!Canvas.transform.gameObject.activeSelf){
                Canvas.transform.gameObject.SetActive(true);
            }
            // Resets BCA, returns to player view and marks bossCleared before asking GamaManager
            // on the main camera for normal music.
            BCA = BossClearviewAction.one;
            VS = ViewState.playerView;
            bossCleared = true;
            Camera.main.GetComponent<GamaManager>().PlayNormalBGM();
        }
    }
}
