/*
 * Drives a patrolling enemy: when isPatrol is set it walks left or right, uses box casts and a
 * ledge linecast to jump low obstacles or turn back, and after patrolDistance seconds of walking
 * rests for patrolRelax seconds before heading off in a random direction. IsJump, kept by
 * OnGroundCheck, blocks new jumps and the switch to resting while airborne. At hp 0 it plays its
 * dead animation, fades out and destroys itself. Touching the player sets the player's hp to 0.
 */
using UnityEngine;
using System.Collections;


//中ボスの管理
public class MonsterManager : MonoBehaviour
{
    public enum PatrolState
    {
        Relax,
        Move
    }
    public enum AnimationState
    {
        Idle,
        Move,
        Attacked,
        Dead
    }

    public int hp;
    public float moveSpeed;
    public bool isPatrol;
    public float patrolDistance;
    public float patrolRelax;
    public float patrolTimer;
    private float deadTimer;
    private bool isFade;
    /// <summary>
    /// 0 walks left with rotation 0, 1 walks right with rotation 180 on y.
    /// </summary>
    public int patrolDirection;
    public bool IsJump;
    /// <summary>
    /// Scaled collider size, refreshed every Update before ObjectCheck reads it.
    /// </summary>
    public Vector2 boxSize;


    public PatrolState PS;
    public AnimationState AS;

    // Use this for initialization
    void Start()
    {
        patrolTimer = 0.0f;
        deadTimer = 0.0f;
        isFade = false;
        patrolDirection = 0;
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        // AS starts as Move even without patrolling; PS is then left as set.
        if (isPatrol)
        {
            PS = PatrolState.Move;
            AS = AnimationState.Move;
        }
        else
        {
            AS = AnimationState.Move;
        }
        IsJump = false;
    }

    // Update is called once per frame
    void Update()
    {
        boxSize = new Vector2(GetComponent<BoxCollider2D>().size.x * transform.localScale.x, GetComponent<BoxCollider2D>().size.y * transform.localScale.y);
        SetAnimating();
        if (hp <= 0)
        {
            AS = AnimationState.Dead;
            transform.gameObject.layer = LayerMask.NameToLayer("DeadMonster");
            deadTimer += Time.deltaTime;
            // Fading starts once the time since death reaches the current animator state's length;
            // isFade keeps the coroutine from starting twice.
            if (!isFade && deadTimer >= GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length)
            {
                isFade = true;
                StartCoroutine(FadeOut(GetComponent<SpriteRenderer>()));
            }
        }
        else if (isPatrol)
        {
            patrolTimer += Time.deltaTime;
            if(PS == PatrolState.Move)
            {
                AS = AnimationState.Move;
                PatrolMove();
                ObjectCheck();
                FallCheck();
            }
            else if (PS == PatrolState.Relax)
            {
                AS = AnimationState.Idle;
                PatrolRelax();
            }
            OnGroundCheck();
        }
    }

    void PatrolMove()
    {
        if (patrolDirection == 0)
        {
            transform.localPosition += Vector3.left * moveSpeed * Time.deltaTime;
        }
        else
        {
            transform.localPosition += Vector3.right * moveSpeed * Time.deltaTime;
        }
        // patrolDistance is compared with a timer, so it is a walking time in seconds; the new
        // direction is chosen here but its facing is only applied when resting ends.
        if(patrolTimer > patrolDistance&&!IsJump)
        {
            PS = PatrolState.Relax;
            patrolDirection = Random.Range(0, 2);
            patrolTimer = 0.0f;
        }
    }

    /// <summary>
    /// Zero-distance box casts on the Object layer, in boxSize units from the pivot: a box just
    /// ahead covering most of the height means blocked; if the column above the monster (1.0 to 2.5
    /// heights) is clear and the space centered one width ahead at 2.0 to 2.7 heights is clear too,
    /// it jumps, otherwise it turns back.
    /// </summary>
    void ObjectCheck()
    {       
        RaycastHit2D target;
        int layerMask = 1 << LayerMask.NameToLayer("Object");
        if (patrolDirection == 0)
        {
            target = Physics2D.BoxCast(transform.position + new Vector3(-boxSize.x / 2f, boxSize.y / 2f,0), new Vector2(boxSize.x, boxSize.y * 0.9f), 0f, Vector2.zero, 0f, layerMask);
            if (target.transform != null)
            {
                target = Physics2D.BoxCast(transform.position + new Vector3(0, boxSize.y * 1.75f, 0), new Vector2(boxSize.x, boxSize.y * 1.5f), 0f, Vector2.zero, 0f, layerMask);
                if (target.transform == null)
                {
                    target = Physics2D.BoxCast(transform.position + new Vector3(-boxSize.x, boxSize.y * 2.35f, 0), new Vector2(boxSize.x, boxSize.y * 0.7f), 0f, Vector2.zero, 0f, layerMask);
                    if (target.transform != null)
                    {
                        GoBack();
                    }
                    else
                    {
                        Jump();
                    }
                }
                else
                {
                    GoBack();
                }
            }
        }
        else
        {
            target = Physics2D.BoxCast(transform.position + new Vector3(boxSize.x / 2f, boxSize.y / 2f,0), new Vector2(boxSize.x, boxSize.y * 0.9f), 0f, Vector2.zero, 0f, layerMask);
            if (target.transform != null)
            {
                target = Physics2D.BoxCast(transform.position + new Vector3(0, boxSize.y * 1.75f, 0), new Vector2(boxSize.x, boxSize.y * 1.5f), 0f, Vector2.zero, 0f, layerMask);
                if (target.transform == null)
                {
                    target = Physics2D.BoxCast(transform.position + new Vector3(boxSize.x, boxSize.y * 2.35f,0), new Vector2(boxSize.x, boxSize.y * 0.7f), 0f, Vector2.zero, 0f, layerMask);
                    if (target.transform != null)
                    {
                        GoBack();
                    }
                    else
                    {
                        Jump();
                    }
                }
                else
                {
                    GoBack();
                }
            }
        }
    }

    void FallCheck()
    {
        // Runs only at exactly zero vertical velocity, so ledge checks are skipped in the air.
        if (transform.GetComponent<Rigidbody2D>().velocity.y == 0)
        {
            RaycastHit2D target;
            if (patrolDirection == 0)
            {
                target = Physics2D.Linecast(transform.position + new Vector3(-(GetComponent<BoxCollider2D>().size.x / 2f + 0.1f), 0, 0), transform.position + new Vector3(-(GetComponent<BoxCollider2D>().size.x / 2f + 0.1f), -GetComponent<BoxCollider2D>().size.y, 0));
            }
            else
            {
                target = Physics2D.Linecast(transform.position + new Vector3((GetComponent<BoxCollider2D>().size.x / 2f + 0.1f), 0, 0), transform.position + new Vector3(GetComponent<BoxCollider2D>().size.x / 2f + 0.1f, -GetComponent<BoxCollider2D>().size.y, 0));
            }
            if (target.transform == null)
            {
                GoBack();
            }
        }
    }

    void GoBack()
    {
        patrolDirection = (patrolDirection + 1) % 2;
        if (patrolDirection == 0)
        {
            transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        else
        {
            transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        }
    }

    void PatrolRelax()
    {
        if (patrolTimer > patrolRelax)
        {
            PS = PatrolState.Move;
            patrolTimer = 0.0f;
            if (patrolDirection == 0)
            {
                transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
            }
            else
            {
                transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
            }
        }
    }

    void OnGroundCheck()
    {
        // Grounded only when vertical velocity is 0 and a line across the middle half of the
        // unscaled collider width at pivot height touches an Object-layer collider; any vertical
        // motion marks it airborne.
        if (GetComponent<Rigidbody2D>().velocity.y == 0)
        {
            RaycastHit2D target;
            int layerMask = 1 << LayerMask.NameToLayer("Object");
            target = Physics2D.Linecast(transform.position + new Vector3(-GetComponent<BoxCollider2D>().size.x * 0.25f, 0, 0), transform.position + new Vector3(GetComponent<BoxCollider2D>().size.x * 0.25f, 0, 0), layerMask);
            if (target.transform != null)
            {
                IsJump = false;
            }
        }
        else
        {
            IsJump = true;
        }
    }

    void Jump()
    {
        if (!IsJump)
        {
            // The impulse is scaled by mass, so the upward speed change is 3.5 × collider height,
            // e.g. 7 for height 2.
            GetComponent<Rigidbody2D>().AddForce(Vector2.up * 3.5f * GetComponent<BoxCollider2D>().size.y * GetComponent<Rigidbody2D>().mass, ForceMode2D.Impulse);
            IsJump = true;
        }
    }

    /// <summary>
    /// Sends the enum's int value to the Animator: Idle 0, Move 1, Attacked 2, Dead 3.
    /// </summary>
    void SetAnimating()
    {
        switch (AS)
        {
            case AnimationState.Idle:
                GetComponent<Animator>().SetInteger("AnimationState", (int)AnimationState.Idle);
                break;
            case AnimationState.Move:
                GetComponent<Animator>().SetInteger("AnimationState", (int)AnimationState.Move);
                break;
            case AnimationState.Attacked:
                GetComponent<Animator>().SetInteger("AnimationState", (int)AnimationState.Attacked);
                break;
            case AnimationState.Dead:
                GetComponent<Animator>().SetInteger("AnimationState", (int)AnimationState.Dead);
                break;
        }
    }

    //消去フェード
    IEnumerator FadeOut(SpriteRenderer sprRender)
    {
        // Alpha drops 0.002 per frame, so from 1 the fade lasts 500 frames; the tint is reset to
        // white while fading.
        while (sprRender.color.a > 0)
        {
            sprRender.color = new Color(1, 1, 1, sprRender.color.a - 0.002f);
            yield return null;
        }
        Destroy(sprRender.gameObject);
    }

    /// <summary>
    /// Subtracts damage, knocks back with impulse (direction.x × 3, 2) and sets Attacked; in patrol
    /// mode the next Update replaces that with Move or Idle unless hp reached 0.
    /// </summary>
    public void Attacked(int damage, Vector2 direction)
    {
        hp -= damage;
        GetComponent<Rigidbody2D>().AddForce(new Vector2(direction.x * 3f, 2f), ForceMode2D.Impulse);
        AS = AnimationState.Attacked;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.transform.tag == "Deathline")
        {
            // Start resets timers, direction, facing and state before the object is deactivated.
            Start();
            transform.gameObject.SetActive(false);
        }
        if (coll.transform.tag == "Player")
        {
            coll.transform.GetComponent<PlayerManager>().hp = 0;
        }
    }

}
