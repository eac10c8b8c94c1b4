/*
 * Drives a fist attack. After delay seconds this object bursts particles, plays a sound, hides its
 * sprite and is thrown upward. Once the fist object reaches the height max, the body is sent down
 * and the fist's colliders become triggers. Solid contact sets the player's hp to 0.
 */
using UnityEngine;

//ボスの拳の動作
public class BossFist : MonoBehaviour
{
    public GameObject[] particles;
    public GameObject fist;
    public float delay;
    private float max;
    private float timer;
    public AudioClip bombEffectSound;

    // Use this for initialization
    void Start()
    {
        // The fist's starting y plus its collider height scaled by both y scales; e.g. size 2,
        // scales 1 and 1.5, start y -2.3 give 0.7.
        max = fist.GetComponent<BoxCollider2D>().size.y * fist.transform.localScale.y * transform.localScale.y + fist.transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= delay && GetComponent<SpriteRenderer>().enabled)
        {
            CreateShard(transform.localScale.x);
            transform.GetComponent<Rigidbody2D>().AddForce(Vector2.up * 250.0f, ForceMode2D.Impulse);
            Camera.main.GetComponent<AudioSource>().PlayOneShot(bombEffectSound);
            // Hiding the sprite also keeps the launch block above from running again.
            GetComponent<SpriteRenderer>().enabled = false;
        }
        if (fist.transform.position.y >= max)
        {
            transform.GetComponent<Rigidbody2D>().gravityScale = 1.0f;
            transform.GetComponent<Rigidbody2D>().velocity = Vector2.down * 10f;
            fist.GetComponent<BoxCollider2D>().isTrigger = true;
            fist.transform.GetChild(0).GetComponent<CircleCollider2D>().isTrigger = true;
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.transform.tag == "Player")
        {
            other.transform.GetComponent<PlayerManager>().hp = 0;
        }
    }

    private void CreateShard(float size)
    {
        for (int i = 0; i < particles.Length; i++)
        {
            GameObject particle = Instantiate(particles[i], new Vector3(transform.position.x, transform.position.y + 1f, transform.position.z), particles[i].transform.localRotation);
            // Particle size grows with x scale: scale 2 gives 0.5 + 0.5 = 1.
            particle.GetComponent<ParticleSystem>().startSize = 0.5f + size * 0.25f;
            ParticleSystem.ShapeModule shape = particle.GetComponent<ParticleSystem>().shape;
            shape.shapeType = ParticleSystemShapeType.Cone;
            Destroy(particle, 2f);
        }
    }
}
