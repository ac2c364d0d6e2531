/*
 * Flips between solid and harmful every StateCD seconds. When State is true the box collider is on
 * and the sprite is opaque; otherwise the box collider is off, the sprite drops to 20% alpha and
 * the circle colliders are enabled.
 */
using UnityEngine;

public class DeathPlatform : MonoBehaviour
{

    public bool State;
    public float StateCD = 2f;// change state every n amount seconds
    public float dTime;
    public BoxCollider2D Collider;
    public SpriteRenderer PlatformRenderer;
    CircleCollider2D[] cols;

    private void Start()
    {
        if (Collider == null)
        {
            Collider = GetComponent<BoxCollider2D>();
        }

        // GetComponentsInChildren also returns circle colliders on this object itself.
        cols = GetComponentsInChildren<CircleCollider2D>();
    }

    private void Update()
    {
        dTime += Time.deltaTime;
        if(dTime > StateCD)
        {
            dTime = 0;
            State = !State;
        }

        Collider.enabled = State;
        Color c = Color.white;
        c.a = .2f;
        PlatformRenderer.color = State ? Color.white : c;

        foreach (CircleCollider2D item in cols)
        {
            item.enabled = !State;
        }
    }
}
