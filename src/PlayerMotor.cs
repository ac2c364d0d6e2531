/*
 * Moves the player from input. Update reads the axes, checks for ground, jumps and picks
 * animations, while FixedUpdate applies horizontal speed. A teleport from PlayerShoot sets
 * velocityForgiveness, which suspends gravity and eases it back as the value counts down. Falling
 * below the level's minYBound kills the player.
 */
using UnityEngine;
using Spine.Unity;

public class PlayerMotor : MonoBehaviour
{
    [SerializeField]
    private float speed;
    [SerializeField]
    private float jumpSpeed;
    [SerializeField]
    private float distToGround;
    [SerializeField]
    private float radius;

    private Rigidbody2D rb;
    [SerializeField]
    private bool grounded;
    [SerializeField]
    private LayerMask ground;
    [HideInInspector]
    public float velocityForgiveness;
    private float gravityDefault;

    private SkeletonAnimation myAnim;

    private float x, y, lastY;
    private bool jumping;

	// Use this for initialization
	void Start ()
    {
        rb = GetComponent<Rigidbody2D>();
        gravityDefault = rb.gravityScale;
        myAnim = GetComponent<SkeletonAnimation>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        x = Input.GetAxisRaw("Horizontal");
        y = Input.GetAxisRaw("Vertical");
        // A jump is an edge: vertical input going from zero or below to above zero, or the jump
        // button pressed this frame, so holding up does not repeat jumps.
        jumping = (y > 0 && lastY <= 0) || Input.GetButtonDown("Jump");

        // A zero-length cast works as an overlap test of a circle below the player against the
        // ground mask.
        grounded = Physics2D.CircleCast(new Vector2(transform.position.x, transform.position.y - distToGround), radius, Vector2.zero, 0, ground);

        if(velocityForgiveness > 0f)
        {
            velocityForgiveness -= Time.deltaTime;
            // Lerp clamps its factor, so a value of 1 or more gives zero gravity and 0.5 gives
            // half the default.
            rb.gravityScale = Mathf.Lerp(gravityDefault, 0f, velocityForgiveness);
        }

        if (jumping && grounded)
        {
            grounded = false;
            // Only the vertical speed is replaced; the horizontal speed is kept.
            rb.velocity = new Vector2(rb.velocity.x, jumpSpeed);
           
        }

        UpdateAnims();

        lastY = y;

        if (transform.position.y < LevelDat.instance.minYBound)
        {
            GetComponent<PlayerInfo>().Die();
        }
    }

    private void FixedUpdate()
    {
        
        // The vertical speed is kept, so gravity and jumps are untouched.
        rb.velocity = new Vector2(x * speed, rb.velocity.y);

        Debug.DrawRay(transform.position, Vector2.down * radius);
    }

    void UpdateAnims()
    {
        Vector3 newScale = transform.localScale;
        // Zero input keeps the last facing.
        if (x < 0) newScale.x = Mathf.Abs(newScale.x) * -1;
        else if (x > 0) newScale.x = Mathf.Abs(newScale.x);

        transform.localScale = newScale;

        if (grounded && !jumping)
        {
            myAnim.loop = true;
            if (Mathf.Abs(x) > 0.1F)
            {
                myAnim.AnimationName = "walk";
            }
            else
            {
                myAnim.AnimationName = "idle_0";
            }
        }
        else if (rb.velocity.y > 0) //going up
        {
            // Rising and falling both use the non-looping "descend" animation.
            myAnim.loop = false;
            myAnim.AnimationName = "descend";
        }
        else if (rb.velocity.y <= 0) //going down
        {
            myAnim.loop = false;
            myAnim.AnimationName = "descend";
        }
    }
}
