/*
 * Drives the player. While the state is Playing it reads horizontal input and Space, flips the
 * sprite and checks for ground with up to two downward raycasts. In any other state horizontal
 * motion stops but gravity still acts. Tagged triggers lead to death, checkpoints, gifts or
 * dialogue, all handled through GameManager, which writes state changes back into the state field.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(BoxCollider2D))]

public class Santa : MonoBehaviour
{
    public float Speed = 1f;
    public float JumpingForce = 10f;
    public float HorizontalOffset = 1f;
    [Header("Ground Detection")]
    public LayerMask RaycastMask;
    public float RayLength = 1f;
    public Vector3 offset1;
    public Vector3 offset2;
    public Vector3 FlippedOffset;
    [Header("Dark mode")]
    public GameObject Light;

    [HideInInspector] public GameManager.GameStates state;
    Animator animator;
    Animation lightAnim;
    Rigidbody2D rb;
    /// <summary>
    /// 0 in the starting facing and 1 after moving left; it also switches FlippedOffset into both
    /// ray origins.
    /// </summary>
    int flipped = 0;
    bool touchedGround = false;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        if (Light != null)
        {
            lightAnim = Light.GetComponent<Animation>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (state != GameManager.GameStates.Playing)
        {
            // Keeping velocity.y lets Santa still fall during dialogue or pauses.
            rb.velocity = new Vector2(0, rb.velocity.y);
            animator.SetFloat("Speed", 0);
            return;
        }

        float val = Input.GetAxis("Horizontal");
        animator.SetFloat("Speed", Mathf.Abs(val));
        rb.velocity = new Vector2(val * Speed, rb.velocity.y);

        //flipping
        if (val < 0 && flipped == 0)
        {
            // Each flip shifts the position by HorizontalOffset in opposite directions, so
            // flipping left and back returns to the same spot.
            transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);
            transform.position += HorizontalOffset * Vector3.left;
            flipped = 1;
        }
        else if (val > 0 && flipped == 1)
        {
            transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);
            transform.position += HorizontalOffset * Vector3.right;
            flipped = 0;
        }

        //ray casting
        Debug.DrawRay(transform.position + offset1 + flipped*FlippedOffset, Vector2.down * RayLength, Color.red);

        // Santa counts as grounded if a ray from offset1, or failing that one from offset2, hits
        // RaycastMask within RayLength. Both origins move by FlippedOffset when facing left.
        RaycastHit2D hit = Physics2D.Raycast(transform.position + offset1 + flipped * FlippedOffset, Vector2.down, RayLength, RaycastMask);
        if (hit.collider != null) 
        {
            touchedGround = true;
            animator.SetBool("Jump", false);
        }
        else
        {
            Debug.DrawRay(transform.position + offset2 + flipped * FlippedOffset, Vector2.down * RayLength, Color.red);

            RaycastHit2D hit2 = Physics2D.Raycast(transform.position + offset2 + flipped * FlippedOffset, Vector2.down, RayLength, RaycastMask);
            if (hit2.collider != null)
            {
                touchedGround = true;
                animator.SetBool("Jump", false);
            }
            else
            {
                touchedGround = false;
            }
        }

        //jumping
        if (Input.GetKeyDown(KeyCode.Space)) Jump();
    }

    /// <summary>
    /// Relies on touchedGround from the latest Update, so calling Jump from elsewhere uses the
    /// previous frame's check.
    /// </summary>
    public void Jump()
    {
        if(touchedGround)
        {
            rb.AddForce(JumpingForce * Vector3.up);
            animator.SetBool("Jump", true);
        }
    }

    public void Die()
    {
        animator.SetBool("Dead", true);
        GameManager.instance.PlayerDead();
    }

    public void PlayLightAnim()
    {
        lightAnim.Play();
    }

    public void ReturnPlayingState()
    {
        GameManager.instance.UpdateGameState(GameManager.GameStates.Speaking);
    }

    void giftCollected()
    {
        Debug.Log("Gift Collected");
        GameManager.instance.CollectGift();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Tags are matched as exact strings. A Respawn Point's transform becomes the spawn for the
        // next reload, and a Dialogue trigger's object name is the transcript key.
        switch (collision.tag)
        {
            case "Enemy":
            case "Falldown Area":
                Die();
                break;
            case "Respawn Point":
                GameManager.instance.SetRespawnPoint(collision.transform);
                Debug.Log("reaching " + collision.name + " respawn point.");
                break;
            case "Gift":
                giftCollected();
                break;
            case "Dialogue trigger":
                GameManager.instance.LoadTranscript(collision.name);
                break;
        }
    }
}
