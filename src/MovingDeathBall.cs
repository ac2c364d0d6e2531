/*
 * A DeathBall that patrols along one axis at a fixed speed and reverses whenever it hits something
 * other than the player.
 */
using UnityEngine;

public class MovingDeathBall : DeathBall {

    [SerializeField]
    float speed;
    [SerializeField]
    bool isHorizontal;

    private bool travelingPositive;
    private Rigidbody2D rb;

    // Use this for initialization
    void Start () {
        rb = GetComponent<Rigidbody2D>();	
	}

    // Update is called once per frame
    void Update() {
        if (isHorizontal) {
            float i;
            if (travelingPositive)
            {
                i = 1;
            }
            else
            {
                i = -1;
            }
            // Velocity is set every frame, so the speed stays constant and the direction comes
            // only from travelingPositive.
            rb.velocity = speed * new Vector2(i, 0);
        }
        else {
            float i;
            if (travelingPositive) {
                i = 1;
            }
            else {
                i = -1;
            }
            rb.velocity = speed * new Vector2(0, i);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision) {
        // Contact with the player does not turn it around.
        if (collision.gameObject.tag != "Player")
        {
            travelingPositive = !travelingPositive;
        }
      
    }
}
