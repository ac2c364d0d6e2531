/*
 * Flies straight at a constant speed by resetting its velocity every physics step, and is
 * destroyed on any collision.
 */
using UnityEngine;

public class LinearProjectile : Projectile
{
    public override void Start()
    {
        base.Start();
    }

    private void FixedUpdate()
    {
        rb.velocity = Move * speed;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Destroy(gameObject);
    }
}
