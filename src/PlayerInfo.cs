/*
 * Marks the player dead and hands the death to GameManager.
 */
using UnityEngine;

public class PlayerInfo : MonoBehaviour {

    public bool dead;

    public void Die()
    {
        dead = true;
        GameManager.instance.PlayerDeath();
    }
}
