/*
 * Spawns the stage prefab picked by the saved NowStage index and keeps background music going.
 * Each frame it sets the time scale to zero while stopped, 0.2 while DrawingManager's DrawLine is
 * enabled, and 1 otherwise. PlayBossBGM and PlayNormalBGM only set the flag and stop the source,
 * so the next Update starts the other clip.
 */
using UnityEngine;

public class GamaManager : MonoBehaviour
{
    public int nowStage;
    public GameObject[] stages;
    public bool stopped;
    public AudioClip normalBGM;
    public AudioClip bossBGM;
    public bool isBoss;

    // Start is called before the first frame update
    void Start()
    {
        // GetInt returns 0 when the key was never saved, so the first stage loads.
        nowStage = PlayerPrefs.GetInt("NowStage");
        GameObject stage = Instantiate(stages[nowStage], Vector3.zero, Quaternion.identity);
        stage.name = stage.name.Replace("(Clone)", null);
    }

    // Update is called once per frame
    void Update()
    {
        //このシーンにいる間、常に音楽を鳴らし続ける
        if (!GetComponent<AudioSource>().isPlaying) {
            if(!isBoss){
                GetComponent<AudioSource>().PlayOneShot(normalBGM);
            }else{
                GetComponent<AudioSource>().PlayOneShot(bossBGM);
            }
        }        

        if(stopped){
            Time.timeScale = 0.0f;
        }else if(GameObject.Find("DrawingManager").GetComponent<DrawLine>().enabled){
            Time.timeScale = 0.2f;
        }else{
            Time.timeScale = 1.0f;
        }
    }

    public void PlayBossBGM(){
        isBoss = true;
        GetComponent<AudioSource>().Stop();
    }

    public void PlayNormalBGM(){
        isBoss = false;
        GetComponent<AudioSource>().Stop();
    }
}
