/*
 * Latches pressed on the first collision, and nothing here ever releases it.
 */
using UnityEngine;

public class SwitchBehavior : TriggerBehavior {

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        base.Update();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        isPressed = true;
    }
}
