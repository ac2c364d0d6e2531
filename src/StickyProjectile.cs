/*
 * Launched once by a force along Move, it locks its position on its first collision and stays
 * where it hit.
 */
using UnityEngine;

public class StickyProjectile : Projectile
{
    public override void Start()
    {
        base.Start();
        rb.AddForce(Move * speed);
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        rb.constraints = RigidbodyConstraints2D.FreezePosition;
    }

}
