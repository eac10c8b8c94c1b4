/*
 * Lets a drawn body kill monsters by impact. Force is 0.75 × mass × speed: mass 2 at speed 10
 * gives 15, which kills any Monster of mass 0.375 or less.
 */
using UnityEngine;

public class LineManager : MonoBehaviour
{
    private float force;
    public float cost;
    public bool collisionCheck;

    // Start is called before the first frame update
    void Start()
    {
        collisionCheck = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Without a Rigidbody2D, force stays 0, so no collision kills.
        if(GetComponent<Rigidbody2D>()){
            force = GetComponent<Rigidbody2D>().velocity.magnitude * 0.5f * (GetComponent<Rigidbody2D>().mass * 1.5f);
        }    
    }
    void OnCollisionEnter2D(Collision2D other){
        if(other.transform.tag == "Monster"){
            if(other.transform.GetComponent<Rigidbody2D>().mass * 40 <= force){
                other.transform.GetComponent<MonsterManager>().hp = 0;
            }
        }
    }
}
