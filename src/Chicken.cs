using UnityEngine;
using UnityEngine.UI;

public class Chicken : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(GameObject.Find("Player").GetComponent<PlayerManager>().hp > 0){
            GetComponent<SpriteRenderer>().enabled = true;
        }else{
            GetComponent<SpriteRenderer>().enabled = false;
        }
    }

}
