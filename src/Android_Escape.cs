/*
 * Quits the app when Escape is pressed twice within half a second, and keeps a single instance
 * alive across scene loads. Update passes each press to OnTouch. OnTouch quits if the flag set by
 * TouchCoroutine is still up, and otherwise starts that coroutine to raise the flag for the timed
 * window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Android_Escape : MonoBehaviour {
    private bool m_IsFirstTouch;
    private float m_Time;
    private static readonly float TOUCH_TERM = 0.5f;
    private static Android_Escape instance;

    void Start(){
        if(instance == null){
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }else{
            DestroyImmediate(this.gameObject);
        }
    }

    void Update(){
        if(Input.GetKeyDown(KeyCode.Escape)){
            OnTouch();
        }
    }

    public void OnTouch(){
        if (m_IsFirstTouch) {
                // 直前にもう一度押されていれば終了する
                Application.Quit ();
            }  else  {
                // コルーチンをスタートする
                StartCoroutine (TouchCoroutine ());
            }
        
    }

    private IEnumerator TouchCoroutine() {
        m_IsFirstTouch = true;
        m_Time = 0f;
        while (m_Time < TOUCH_TERM) {
            m_Time += Time.deltaTime;
            yield return null;
        }

        //　受付時間を終了する
        m_IsFirstTouch = false;
    }
}
