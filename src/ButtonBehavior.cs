/*
 * Stays pressed while any collider rests on it and releases only when the last one leaves,
 * tracking the touching objects in a list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ButtonBehavior : TriggerBehavior
{
    float originalYScale;

    List<GameObject> onButton;

    public override void Start()
    {
        base.Start();
        originalYScale = transform.localScale.y;
        onButton = new List<GameObject>();
    }

    public override void Update()
    {
        base.Update();

        // Removes at most one destroyed entry per frame, because the break ends the loop right
        // after RemoveAt shifts the list.
        for (int i = 0; i < onButton.Count; i++)
        {
            if(onButton[i] == null)
            {
                onButton.RemoveAt(i);
                break;
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        onButton.Add(collision.gameObject);
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        isPressed = true;
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        onButton.Remove(collision.gameObject);

        // Only an exit that empties the list clears the press; nulls removed in Update do not.
        if (onButton.Count == 0)
        {
            isPressed = false;
        }
    }
}
