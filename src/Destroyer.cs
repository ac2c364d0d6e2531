/*
 * Destroys its GameObject once life seconds have been counted down, frame by frame.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour {

    public float life;

    private void Update()
    {
        life -= Time.deltaTime;

        if(life <= 0f)
        {
            Destroy(gameObject);
        }
    }
}
