/*
 * A pickup that refills the player's shot charge and then regrows before it can be taken again.
 * Taking it empties t, and Update counts t back up to respawnTimer while scaling the object from
 * zero to full size; Respawn then restores the colour and the collider.
 */
using UnityEngine;

public class Ammunition : Pickup
{
    [SerializeField]
    float respawnTimer;
    float t;

    [SerializeField]
    Color growingColor;

    /// <summary>
    /// Fraction of the regrow done: with respawnTimer 4 and t 1 it is 0.25, which Update uses as
    /// the uniform scale.
    /// </summary>
    public float RespawnProgress
    {
        get { return t / respawnTimer; }
    }

    PlayerShoot ps;
    SpriteRenderer sr;

    public override void Start()
    {
        // t equal to respawnTimer marks the pickup as ready, so Update leaves it alone.
        t = respawnTimer;
        sr = GetComponentInChildren<SpriteRenderer>();
    }

    public override void Update()
    {
        base.Update();
        if (t < respawnTimer)
        {
            t += Time.deltaTime;
            transform.localScale = new Vector3(RespawnProgress, RespawnProgress, RespawnProgress);
            sr.color = growingColor;
            if (t >= respawnTimer)
            {
                Respawn();
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only consumed by the player, when the charge is not full.
        if (collision.tag == "Player" && !FindObjectOfType<PlayerShoot>().CanShoot)
        {
            FindObjectOfType<PlayerShoot>().Charge();
            GetComponent<Collider2D>().enabled = false;
            t = 0;
        }
    }

    void Respawn()
    {
        sr.color = Color.white;
        t = respawnTimer;
        GetComponent<Collider2D>().enabled = true;
    }
}
