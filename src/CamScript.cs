/*
 * Follows a target with a smoothed camera and adds offsets for the cursor, screen shake, the
 * player's direction of travel and the active zone's accent points. When the target is the player,
 * the orthographic size also widens with the player's speed, within the zone's bounds or the
 * defaults. ShakeScreen starts a timed shake that HandleEffects applies each frame until its time
 * runs out.
 */
using UnityEngine;

public class CamScript : MonoBehaviour
{

    public enum Effect
    {
        None,
        Shake,
    }

    public static CamScript instance;
    public static Vector2 CursorPosition;
    public Transform Target; // transform to follow
    [Header("Effects")]
    public Effect currentEffect;
    float effectExitTime, dTime;
    bool effectDampen;

    public ZoneScript activeZone;

    public int ZAxis = -10; // axis to put camera on
    public float LerpSpeed = 5f;
    public float minOrthSize = 7f, maxOrthSize = 13f;
    [Range(1f, 20f)]
    public float shakeWeight = 5f;
    [Range(.5f, 10f)]
    public float ToCursorWeight = 1.5f;
    Transform Player;
    Rigidbody2D PlayerRGB;

    const float PLAYERMINBOUND = 3f;
    const float PLAYERMAXBOUND = 11f;

    public float desiredOrth;

    private void Awake()
    {
        // A second instance removes only this component, not its GameObject, and still goes on to
        // look up the player.
        if (instance != null)
        {
            Destroy(this);
        }
        else
        {
            instance = this;
        }

        GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
        if (playerObject != null)
        {
            Player = playerObject.transform;
            PlayerRGB = Player.GetComponent<Rigidbody2D>();
        }
        else
        {
            Debug.Log("CamScript: Could not find a player object. Make sure this is correct.");
        }
    }

    void Update()
    {
        Vector3 pos = Target != null? Target.transform.position : Vector3.zero;

        // Viewport coordinates run from 0 to 1, so subtracting 0.5 centres them; with
        // ToCursorWeight 1.5 the cursor can shift the camera up to 0.75 units each way.
        pos += (Camera.main.ScreenToViewportPoint(Input.mousePosition) - new Vector3(0.5f, 0.5f, 0.5f)) * ToCursorWeight;

        // Set after the cursor offset so the camera depth stays fixed, though the shake added next
        // can still move z.
        pos.z = ZAxis;
        pos += HandleEffects();

        if (Player != null && Target == Player)
        {
            // The normalized velocity leads the camera by up to one unit in the direction the
            // player is moving.
            pos += (Vector3)Target.GetComponent<Rigidbody2D>().velocity.normalized;
        }

        if (activeZone != null)
        {
            for (int i = 0; i < activeZone.accents.Count; i++)
            {
                // Each accent adds the offset from the target to that accent point, so several
                // accents add their pulls together.
                pos += activeZone.transform.position + (Vector3)activeZone.accents[i] - Target.transform.position;
            }
        }

        transform.position = Vector3.Lerp(transform.position, pos, LerpSpeed * Time.deltaTime);


        float min = minOrthSize, max = maxOrthSize;
        if (activeZone != null)
        {
            min = activeZone.minOrthSize;
            max = activeZone.maxOrthSize;
        }
        if (Player != null && Target == Player)
        {
            desiredOrth = min;

            float mag = PlayerRGB.velocity.magnitude;

            // Maps speeds 3 to 11 onto 0 to 1: speed 7 gives k 0.5, so with sizes 7 and 13 the
            // wanted size is 10; speed 0 gives -0.375 and size 4.75, which the clamp raises to 7.
            float k = mag - PLAYERMINBOUND;
            k /= PLAYERMAXBOUND - PLAYERMINBOUND;

            float currentDev = k * (max - min);

            desiredOrth = currentDev + min;

            // The upper clamp allows five units past max, and lerping by deltaTime alone makes
            // zoom much slower than movement.
            Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, Mathf.Clamp(desiredOrth, min, max + 5f), Time.deltaTime);
        }
    }

    Vector3 HandleEffects()
    {
        if (currentEffect != Effect.None)
        {
            dTime += Time.deltaTime;

            // Once the clock passes effectExitTime the effect ends and the clock resets.
            if (dTime > effectExitTime)
            {
                dTime = 0f;
                currentEffect = Effect.None;
            }
        }

        switch (currentEffect)
        {
            case Effect.None:
                return Vector3.zero;
            case Effect.Shake:
                // With dampen the strength falls linearly, so halfway through the shake it is half
                // of shakeWeight.
                return Random.insideUnitSphere * (shakeWeight * (effectDampen ? (1 - dTime / effectExitTime) : 1));
        }

        return Vector3.zero;
    }


    public void ShakeScreen(float _weight, float _time, bool dampen)
    {
        effectExitTime = _time;
        // The weight is stored in shakeWeight itself, replacing the inspector value.
        shakeWeight = _weight;
        currentEffect = Effect.Shake;
        dTime = 0f;
        effectDampen = dampen;
    }

    public void ShakeScreen(float _weight, float _time)
    {
        ShakeScreen(_weight, _time, false);
    }

}
