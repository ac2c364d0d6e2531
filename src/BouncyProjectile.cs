/*
 * Pushes the projectile once along Move at start and leaves its flight and bounces to physics.
 */
using UnityEngine;

public class BouncyProjectile : Projectile {
    
    public override void Start()
    {
        base.Start();
        rb.AddForce(Move * speed);
    }

    void Update()
    {
        
    }

    

}
