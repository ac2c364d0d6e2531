/*
 * Destroys any object that enters its trigger.
 */
using UnityEngine;

public class Field : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Destroy(collision.gameObject);
    }
}
