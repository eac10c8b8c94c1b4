/*
 * A rock shot that bursts with sound and particles on hitting ground or the player (setting the
 * player's hp to 0); against a Line object it either breaks with it or breaks through it and flies
 * on.
 */
using UnityEngine;

//ボスの岩石弾
public class BossRock : MonoBehaviour
{
    public GameObject[] particles;
    public GameObject player;
    private Vector3 power;
    public AudioClip bombEffectSound;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Stored every frame so a rock that breaks a Line can resume its speed from before the
        // contact.
        power = GetComponent<Rigidbody2D>().velocity;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        player = coll.transform.gameObject;
        if (coll.transform.tag == "Ground")
        {
            // Destroy takes effect after the current frame, so CreateShard below can still read
            // position and scale.
            Destroy(transform.gameObject);
            Camera.main.GetComponent<AudioSource>().PlayOneShot(bombEffectSound);
            CreateShard(transform.localScale.x);
        }
        if (coll.transform.tag == "Player")
        {
            coll.transform.GetComponent<PlayerManager>().hp = 0;
            Destroy(transform.gameObject);
            Camera.main.GetComponent<AudioSource>().PlayOneShot(bombEffectSound);
            CreateShard(transform.localScale.x);
        }
        if (coll.transform.tag == "Line")
        {
            // A line stops the rock only if its cost is at least 3 × mass × y scale, e.g. mass 1
            // and scale 0.5 need cost 1.5; otherwise the line is removed and the rock continues
            // under gravity.
            if (coll.transform.GetComponent<LineManager>().cost >= 3f * GetComponent<Rigidbody2D>().mass * transform.localScale.y)
            {
                Destroy(coll.transform.gameObject);
                Destroy(transform.gameObject);
                Camera.main.GetComponent<AudioSource>().PlayOneShot(bombEffectSound);
                CreateShard(transform.localScale.x);
            }
            else
            {
                Destroy(coll.transform.gameObject);
                GetComponent<Rigidbody2D>().velocity = power;
                GetComponent<Rigidbody2D>().gravityScale = 1;
            }
        }
    }

    private void CreateShard(float size)
    {
        for (int i = 0; i < particles.Length; i++)
        {
            GameObject particle = Instantiate(particles[i], transform.position, particles[i].transform.localRotation);
            particle.GetComponent<ParticleSystem>().startSize = 0.5f + size * 0.25f;
            Destroy(particle, 2f);
        }
    }
}
