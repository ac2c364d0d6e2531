/*
 * Base for pickups; it finds the PlayerInfo at start and exposes Start and Update for overriding.
 */
using UnityEngine;

public class Pickup : MonoBehaviour {

    [HideInInspector]
    protected PlayerInfo pi;

    public virtual void Start()
    {
        pi = FindObjectOfType<PlayerInfo>();
    }

    public virtual void Update()
    {

    }
}
