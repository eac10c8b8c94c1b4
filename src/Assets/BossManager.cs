/*
 * Runs a boss that, while active is true, faces the player and moves from Idle into a Breath or
 * Jump pattern every patternRelax seconds. It also drops fists under the player on its own timer,
 * whatever pattern is running. Each rock breathed out shrinks the boss and its mass, and after
 * enough shots it goes inactive and shows criticalHit. At hp 0 it takes the Dead pattern and
 * animation and asks the main camera for the boss-clear view.
 */
using UnityEngine;

//ボス管理
public class BossManager : MonoBehaviour
{
    public enum PatternState
    {
        Idle,
        Breath,
        Jump,
        Dead
    }
    /// <summary>
    /// Cast to int for the Animator parameter, so their order sets the values: Idle 0, Breath 1,
    /// Jump 2, Dead 3.
    /// </summary>
    public enum AnimationState
    {
        Idle,
        Breath,
        Jump,
        Dead
    }
    public Vector3 defaultScale;
    /// <summary>
    /// Current size, shrunk by Smaller and copied onto the transform each active frame; rock size
    /// and launch force scale with it.
    /// </summary>
    private Vector3 nowScale;
    public bool active;
    private GameObject player;
    public float timer;
    public float patternRelax;
    public GameObject criticalHit;
    public int hp;
    public float breathRelax;
    private int breathCount;
    /// <summary>
    /// Total rocks fired; reaching 39 ends the active phase.
    /// </summary>
    private int count;
    public GameObject rock;
    public Vector3 jumpLockOn;
    private bool lockOned;
    private bool jumped;
    private float jumpupTimer;
    public GameObject fist;
    private Vector3 fistLockOn;
    private float fistTimer;
    private int fistCount;
    private float fistRelax;
    /// <summary>
    /// balance, r and balancR keep the pattern choice from repeating: balancR is the last pattern
    /// (2 before the first), and balance becomes 1 once the same pattern is picked twice in a row.
    /// </summary>
    public int balance;
    public int r;
    public int balancR;
    public AudioClip breathEffectSound;
    public AudioClip breathNoticeEffectSound;
    public AudioClip jumpEffectSound;

    public PatternState PS;
    public AnimationState AS;

    // Use this for initialization
    void Start()
    {
        nowScale = defaultScale;
        active = false;
        player = GameObject.Find("Player");
        timer = 0f;
        criticalHit.GetComponent<SpriteRenderer>().enabled = false;
        hp = 1;
        breathRelax = 0f;
        breathCount = 0;
        count = 0;
        jumpupTimer = 0f;
        PS = PatternState.Idle;
        fistTimer = 1.0f;
        fistCount = 0;
        fistRelax = 5.0f;
        balance = 0;
        balancR = 2;
        transform.position = new Vector3(25.2f, -2.2f, 0);
        PS = PatternState.Idle;
        AS = AnimationState.Idle;
    }

    // Update is called once per frame
    void Update()
    {
        SetAnimating();

        // Keeps the boss from going below a fixed floor height, e.g. after the amplified fall from
        // Jump.
        if (transform.position.y < -2.185001f)
        {
            transform.position = new Vector3(transform.position.x, -2.185001f, transform.position.z);
        }
        if (hp <= 0)
        {
            PS = PatternState.Dead;
        }

        if (active)
        {
            transform.localScale = nowScale;
            // Player at or left of the boss x keeps rotation 0; to the right flips it 180 on y.
            if (transform.position.x - player.transform.position.x >= 0)
            {
                transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
            else
            {
                transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            }

            if (PS == PatternState.Idle)
            {
                timer += Time.deltaTime;
                if (timer >= patternRelax)
                {
                    // On a forced switch r is flipped instead of rolled. Trace: Breath twice sets
                    // balance 1, so the next choice resets balance to 0 and flips r to Jump, which
                    // runs because balance is 0 again.
                    if (balance < 1)
                    {
                        r = Random.Range(0, 2);
                    }
                    else
                    {
                        balance = 0;
                        if (r == 0)
                        {
                            r = 1;
                        }
                        else
                        {
                            r = 0;
                        }
                    }
                    if (r == 0 && balance < 1)
                    {
                        PS = PatternState.Breath;
                        GetComponent<AudioSource>().PlayOneShot(breathNoticeEffectSound);
                        if (balancR == 0)
                        {
                            balance++;
                        }
                        else
                        {
                            balance = 0;
                        }
                        balancR = 0;
                    }
                    if (r == 1 && balance < 1)
                    {
                        PS = PatternState.Jump;
                        if (balancR == 1)
                        {
                            balance++;
                        }
                        else
                        {
                            balance = 0;
                        }
                        balancR = 1;

                    }

                    timer = 0f;
                }
                // While falling, a horizontal linecast across the scaled collider width at the
                // pivot height kills the player or removes a Line object; only the first hit is
                // handled each frame.
                if (transform.GetComponent<Rigidbody2D>().velocity.y < 0)
                {
                    RaycastHit2D target;
                    Vector2 size = new Vector2(transform.GetComponent<BoxCollider2D>().size.x * transform.localScale.x, transform.GetComponent<BoxCollider2D>().size.y * transform.localScale.y);
                    target = Physics2D.Linecast(new Vector3(transform.position.x - size.x / 2f, transform.position.y, transform.position.z), new Vector3(transform.position.x + size.x / 2f, transform.position.y, transform.position.z));
                    if (target.transform != null)
                    {
                        if (target.transform.tag == "Player")
                        {
                            target.transform.GetComponent<PlayerManager>().hp = 0;
                        }
                        if (target.transform.tag == "Line")
                        {
                            Destroy(target.transform.gameObject);
                        }
                    }
                }
            }
            if (PS == PatternState.Breath)
            {
                breathRelax += Time.deltaTime;
                timer += Time.deltaTime;
                // The first rock comes 4 seconds into the pattern, then one at least every 1.5
                // seconds; after the third, Idle resumes with timer -2, so the next pattern waits
                // patternRelax + 2 seconds.
                if (timer > 4.0f && breathRelax > 1.5f)
                {
                    AS = AnimationState.Breath;
                    breathRelax = 0f;
                    breathCount++;
                    Breath();
                    if (breathCount >= 3)
                    {
                        breathCount = 0;
                        PS = PatternState.Idle;
                        timer = -2f;
                        AS = AnimationState.Idle;
                    }
                }
            }
            if (PS == PatternState.Jump)
            {
                if (!jumped)
                {
                    // The target x is taken once per jump, at takeoff.
                    if (!lockOned)
                    {
                        jumpLockOn = player.transform.position;
                        lockOned = true;
                    }
                    GetComponent<AudioSource>().PlayOneShot(jumpEffectSound);
                    // The impulse scales with mass, so the upward speed change stays 40 as the
                    // boss shrinks.
                    GetComponent<Rigidbody2D>().AddForce(Vector2.up * transform.GetComponent<Rigidbody2D>().mass * 10f * 4, ForceMode2D.Impulse);
                    AS = AnimationState.Jump;
                    jumped = true;
                }
                else
                {
                    Jump();
                }
            }
            fistRelax += Time.deltaTime;
            // fistRelax starts at 5 and fistTimer at 1, so the first fist comes about 5.5 seconds
            // after activation, then one every 1.5 seconds.
            if (fistRelax >= 10f)
            {
                fistTimer += Time.deltaTime;
                if (fistTimer >= 1.5f)
                {
                    Fist();
                    fistTimer = 0f;
                    // With int bounds Random.Range excludes the max, so this is 3: after the third
                    // fist the cycle waits 10 seconds plus 0.5 before the next.
                    if (fistCount >= Random.Range(3, 4))
                    {
                        fistRelax = 0f;
                        fistCount = 0;
                        fistTimer = 1.0f;
                    }
                }
            }
        }
        // Checked outside the active block, so death is handled even when inactive.
        if (PS == PatternState.Dead)
        {
            transform.gameObject.layer = LayerMask.NameToLayer("DeadMonster");
            AS = AnimationState.Dead;
            if (!Camera.main.GetComponent<CameraMove>().bossCleared)
            {
                Camera.main.GetComponent<CameraMove>().SetBossClearview();
            }
        }
    }

    private void Breath()
    {
        GetComponent<AudioSource>().PlayOneShot(breathEffectSound);
        Vector3 shootPosition;
        // The muzzle sits 1.125 scaled collider widths in front of the boss on the player's side
        // and 0.75 scaled heights up.
        if (transform.position.x - player.transform.position.x >= 0)
        {
            shootPosition = new Vector3(transform.position.x - GetComponent<BoxCollider2D>().size.x * 1.5f * 0.75f * transform.localScale.x, transform.position.y + GetComponent<BoxCollider2D>().size.y * 0.75f * transform.localScale.y, transform.position.z);
        }
        else
        {
            shootPosition = new Vector3(transform.position.x + GetComponent<BoxCollider2D>().size.x * 1.5f * 0.75f * transform.localScale.x, transform.position.y + GetComponent<BoxCollider2D>().size.y * 0.75f * transform.localScale.y, transform.position.z);
        }
        GameObject shootRock = Instantiate(rock, shootPosition, Quaternion.identity);
        shootRock.transform.parent = transform.parent;
        // Aims at the player's x and a y raised by half the scaled collider height plus half the
        // scaled offset; force is 50 × nowScale.x, so a smaller boss throws weaker shots.
        shootRock.GetComponent<Rigidbody2D>().AddForce((new Vector3(player.transform.position.x, ((player.transform.position.y + player.GetComponent<BoxCollider2D>().size.y * player.transform.localScale.y / 2) + (player.GetComponent<BoxCollider2D>().offset.y * player.transform.localScale.y / 2)), player.transform.position.z) - shootRock.transform.position).normalized * 50.0f * nowScale.x, ForceMode2D.Impulse);
        shootRock.transform.localScale = new Vector3(nowScale.x * 0.5f, nowScale.y * 0.5f, transform.localScale.z);
        Destroy(shootRock, 2.0f);
        Smaller();
    }

    /// <summary>
    /// Each call cuts scale and mass by 6%; after 39 calls (13 Breath patterns) scale is 0.94^39 ≈
    /// 0.09 of default and the boss goes inactive.
    /// </summary>
    private void Smaller()
    {
        nowScale = new Vector3(nowScale.x * 0.94f, nowScale.y * 0.94f, nowScale.z);
        GetComponent<Rigidbody2D>().mass = GetComponent<Rigidbody2D>().mass * 0.94f;
        count++;
        if (count >= 39)
        {
            active = false;
            criticalHit.GetComponent<SpriteRenderer>().enabled = true;
            transform.gameObject.layer = LayerMask.NameToLayer("Monster");
        }
    }

    private void Jump()
    {
        jumpupTimer += Time.deltaTime;
        // Three seconds after takeoff the boss snaps to the locked x and its vertical velocity is
        // multiplied by 20; Idle resumes with timer -1.5, so the Idle crush check applies while it
        // still falls.
        if (jumpupTimer >= 3)
        {
            transform.position = new Vector3(jumpLockOn.x, transform.position.y, transform.position.z);
            transform.GetComponent<Rigidbody2D>().velocity = new Vector2(transform.GetComponent<Rigidbody2D>().velocity.x, transform.GetComponent<Rigidbody2D>().velocity.y * 20);
            timer = -1.5f;
            jumpupTimer = 0f;
            lockOned = false;
            jumped = false;
            PS = PatternState.Idle;
            AS = AnimationState.Idle;
        }
    }

    private void Fist()
    {
        // Spawns under the player's current x at a fixed y of -2.3.
        fistLockOn = new Vector3(player.transform.position.x, -2.3f, 0f);
        GameObject shootFist = Instantiate(fist, fistLockOn, Quaternion.identity);
        shootFist.transform.parent = transform.parent;
        // Lifetime is the spawned BossFist's delay plus one second.
        Destroy(shootFist, shootFist.GetComponent<BossFist>().delay + 1);
        fistCount++;
    }

    private void SetAnimating()
    {
        switch (AS)
        {
            case AnimationState.Idle:
                GetComponent<Animator>().SetInteger("AnimationState", (int)AnimationState.Idle);
                break;
            case AnimationState.Breath:
                GetComponent<Animator>().SetInteger("AnimationState", (int)AnimationState.Breath);
                break;
            case AnimationState.Jump:
                GetComponent<Animator>().SetInteger("AnimationState", (int)AnimationState.Jump);
                break;
            case AnimationState.Dead:
                GetComponent<Animator>().SetInteger("AnimationState", (int)AnimationState.Dead);
                break;
        }
    }
}
