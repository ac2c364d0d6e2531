/*
 * A trigger checkpoint: when the player enters, it saves this position through GameManager and
 * becomes the single active checkpoint, whose animator shows State true.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class CheckpointScript : MonoBehaviour
{

    BoxCollider2D col;

    public static CheckpointScript active;

    Animator myAnim;

    // Use this for initialization
    void Start()
    {
        col = GetComponent<BoxCollider2D>();
        myAnim = GetComponent<Animator>();
        // Forced to a trigger so the player passes through instead of colliding.
        col.isTrigger = true;
    }

    // Update is called once per frame
    void Update()
    {
        myAnim.SetBool("State", active == this);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            GameManager.instance.QuickSave(transform.position);
            active = this;
        }

    }
}
