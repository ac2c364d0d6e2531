/*
 * Base for projectiles; PlayerShoot sets Move right after Instantiate and before Start runs, so
 * subclass Start methods can launch along it.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    [SerializeField]
    protected float speed;
    protected Rigidbody2D rb;

    public Vector3 Move;

    public virtual void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }
}
