/*
 * Keeps a public isPressed flag, with empty virtual Start and Update for subclasses.
 */
using UnityEngine;

public class TriggerBehavior : MonoBehaviour
{
    public bool isPressed;

    public virtual void Start()
    {

    }

    public virtual void Update()
    {

    }
}
