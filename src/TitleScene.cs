/*
 * Title screen: sends the player to FlashBackScene until the flashback has set FlashBackRead.
 * After that, a click fades the screen to black and loads StageScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleScene : MonoBehaviour
{
    public GameObject fadeOut;
    bool sceneLoading;
    // Start is called before the first frame update
    void Start()
    {
        // GetInt yields 0 when the key is missing, so a first run always goes to the flashback.
        if(PlayerPrefs.GetInt("FlashBackRead") == 0){
            SceneManager.LoadScene("FlashBackScene");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Restores normal time flow every frame, whatever value an earlier scene left in
        // Time.timeScale.
        Time.timeScale = 1f;
        if(Input.GetMouseButtonUp(0)){
            // Latched on release, so the fade keeps running without holding the button.
            sceneLoading = true;
        }
        if(sceneLoading){
            LoadSceneWithFadeOut("StageScene");
        }
    }

    void LoadSceneWithFadeOut(string sceneName){
        if(!fadeOut.activeSelf){
            fadeOut.SetActive(true);
        }
        if(fadeOut.GetComponent<Image>().color.a < 1.0f){
            // Alpha rises 0.02 per frame, so from 0 the fade takes 50 frames (about 0.8 s at 60
            // fps) before the scene loads.
            fadeOut.GetComponent<Image>().color = new Color(fadeOut.GetComponent<Image>().color.r, 
                                                        fadeOut.GetComponent<Image>().color.g, 
                                                        fadeOut.GetComponent<Image>().color.b,
                                                        fadeOut.GetComponent<Image>().color.a + 0.02f);
        }else{
            SceneManager.LoadScene(sceneName);
        }
    }
}
