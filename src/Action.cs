/*
 * Plays a scripted cutscene as a six-step state machine advanced in Update. First the goblin walks
 * right and this object follows its x. Next this object rises while the goblin changes animation.
 * Then a flash shows, the goblin changes animation again and drops, and the braveman is placed.
 * After a pause, a black sprite fades in. StartScene is then loaded and FlashBackRead is set to 1,
 * the flag TitleScene checks on start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Action : MonoBehaviour
{
    public GameObject goblin;
    public GameObject braveman;
    public GameObject novice;
    public GameObject flash;
    public GameObject dark;
    /// <summary>
    /// Shared timer for steps three to five; each step resets it to 0 when it moves on, so the next
    /// wait starts from zero.
    /// </summary>
    float timer;
    public enum ActionScene{
        one,
        two,
        three,
        four,
        five,
        six
    }

    ActionScene AS;

    // Start is called before the first frame update
    void Start()
    {
        AS = ActionScene.one;
    }

    // Update is called once per frame
    void Update()
    {
        // The blocks are separate ifs checked in order, so a step that switches the state lets the
        // next step run in the same frame.
        if(AS == ActionScene.one){
            goblin.transform.position += Vector3.right * 4f * Time.deltaTime;
            if(goblin.transform.position.x > 0f){
                AS = ActionScene.two;
            }
        }
        if(AS == ActionScene.two){
            goblin.transform.position += Vector3.right * 2f * Time.deltaTime;
            // This object keeps its own y and z and only tracks the goblin's x.
            transform.position = new Vector3(goblin.transform.position.x, transform.position.y, transform.position.z);
            if(goblin.transform.position.x > 9.5f){
                AS = ActionScene.three;
                goblin.GetComponent<Animator>().SetInteger("AnimationState", 1);
            }
        }
        if(AS == ActionScene.three){
            // Lerp with t = 0.5 × deltaTime (about 0.008 at 60 fps) closes under 1% of the
            // remaining gap per frame, an easing rise toward y = 1.5 during the three-second wait.
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, 1.5f, transform.position.z), 0.5f * Time.deltaTime);
            timer += Time.deltaTime;
            if(timer >= 3f){
                timer = 0f;
                AS = ActionScene.four;
                goblin.GetComponent<Animator>().SetInteger("AnimationState", 2);
                goblin.transform.position = new Vector3(goblin.transform.position.x, -3.4f, goblin.transform.position.z);
                flash.SetActive(true);
                // The 0.3-second lifetime matches step four's 0.3-second wait before the braveman
                // is placed.
                Destroy(flash, 0.3f);
            }
        }
        if(AS == ActionScene.four){
            timer += Time.deltaTime;
            if(timer >= 0.3f){
                braveman.transform.position = new Vector3(9.1f, -1.0f, braveman.transform.position.z);
                AS = ActionScene.five;
                timer = 0f;
            }
        }
        if(AS == ActionScene.five){
            timer += Time.deltaTime;
            if(timer >= 2f){
                timer = 0f;
                AS = ActionScene.six;
            }
        }

        // Once the dark sprite's alpha reaches 1, StartScene is loaded and FlashBackRead is
        // recorded as 1.
        if(AS == ActionScene.six){
            StartCoroutine(FadeIn(dark.GetComponent<SpriteRenderer>()));
            if(dark.GetComponent<SpriteRenderer>().color.a >= 1.0f){
                UnityEngine.SceneManagement.SceneManager.LoadScene("StartScene");
                PlayerPrefs.SetInt("FlashBackRead", 1);
            }
        }
    }

    IEnumerator FadeIn(SpriteRenderer sprRender) {
        while(sprRender.color.a < 255){
            // Each frame forces the sprite to black and raises its alpha by 0.0001.
            sprRender.color = new Color(0f, 0f, 0f, sprRender.color.a + 0.0001f);
            yield return null;
        }
    }
}
