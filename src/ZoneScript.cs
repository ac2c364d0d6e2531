using System.Collections.Generic;
using UnityEngine;

public class ZoneScript : MonoBehaviour
{
    public List<Vector2> accents = new List<Vector2>();
    public float minOrthSize, maxOrthSize;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            CamScript.instance.activeZone = this;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Only clears the zone if no other zone has taken over since.
        if (other.tag == "Player" && CamScript.instance.activeZone == this)
        {
            CamScript.instance.activeZone = null;
        }
    }
}
