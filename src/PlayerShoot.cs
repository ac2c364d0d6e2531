/*
 * Fires the selected projectile toward the cursor and teleports the player to it. A charge timer t
 * fills up to ammoTimer. Fire1 with a full charge replaces any existing projectile, and Fire2
 * moves the player to the live projectile, empties the charge and hands velocityForgiveness to
 * PlayerMotor. Charge lets pickups refill the timer at once, and SwitchTool steps the selection
 * past types that the level's LevelDat disallows.
 */
using UnityEngine;

public class PlayerShoot : MonoBehaviour
{
    public enum Projectiles
    {
        Linear = 0,
        Bouncy = 1, 
        Sticky = 2
    }

    [SerializeField]
    GameObject[] projectilePrefabs;
    [SerializeField]
    Projectiles projectileSelected;

    Transform shooterGuard;
    [SerializeField]
    float shakeOnShoot;
    [SerializeField]
    float velocityForgiveness;
    [SerializeField]
    GameObject tpParticlesIn, tpParticlesOut;

    [SerializeField]
    float distToHead;
    [SerializeField]
    float ammoTimer; // time to recharge
    float t;
    [SerializeField]
    Animator anim;
    /// <summary>
    /// Whether the "full" trigger has fired for the current charge, so it plays once per refill.
    /// </summary>
    bool flashed;

    [HideInInspector]
    public Projectile activeProjectile;

    public Projectiles ProjectileSelected
    {
        get { return projectileSelected; }
        set { projectileSelected = value; }
    }

    // Use this for initialization
    void Start()
    {
        // Runs from Start, so the first selection is one step after the inspector value; for
        // example, Linear becomes Bouncy when Bouncy is allowed.
        SwitchTool(1);
        shooterGuard = transform.GetChild(0);
    }

    public bool CanShoot
    {
        get
        {
            // Exact equality normally holds only once Update's else branch has clamped t to
            // ammoTimer, or after Charge.
            return t == ammoTimer;
        }
    }

    public float Recharge
    {
        get { return t / ammoTimer; }
    }

    // Update is called once per frame
    void Update()
    {
        if (t < ammoTimer)
        {
            t += Time.deltaTime;
        }
        else
        {
            t = ammoTimer;

            if (!flashed)
            {
                anim.SetTrigger("full");
                flashed = true;
            }
        }

        if (Input.GetButtonDown("Fire1") && CanShoot)
        {
            if (activeProjectile != null)
            {
                Destroy(activeProjectile.gameObject);
            }
            // Firing does not empty t; only Teleport resets it.
            Fire();
        }
        if (Input.GetButtonDown("Fire2") && activeProjectile != null)
        {
            Teleport();

        }
    }

    void Fire()
    {
        Camera.main.GetComponent<CamScript>().ShakeScreen(shakeOnShoot, .15f, true);
        // Places the guard one unit from the head point (player position raised by distToHead)
        // toward the mouse in world space.
        shooterGuard.position = ((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition) - new Vector2(transform.position.x, transform.position.y + distToHead)).normalized + new Vector2(transform.position.x, transform.position.y + distToHead);
        Projectile go = Instantiate(projectilePrefabs[(int)projectileSelected], shooterGuard.position, Quaternion.identity).GetComponent<Projectile>();
        go.transform.position = shooterGuard.position;
        // Guard minus head point is a unit direction, which each projectile type multiplies by its
        // speed.
        go.Move = shooterGuard.position - new Vector3(transform.position.x, transform.position.y + distToHead, transform.position.z);

        // Counts shots for the level results.
        LevelDat.instance.CurShot++;
        activeProjectile = go;
    }

    void Teleport()
    {
        Camera.main.GetComponent<CamScript>().ShakeScreen(shakeOnShoot * 10f, .15f, true);
        Instantiate(tpParticlesIn, transform.position, Quaternion.identity);
        transform.position = activeProjectile.transform.position;
        Destroy(activeProjectile.gameObject);
        // Teleporting spends the charge, so the next shot waits the full ammoTimer.
        t = 0;

        Instantiate(tpParticlesOut, transform.position, Quaternion.identity);
        // Zeroed so the player arrives at rest instead of keeping the old momentum.
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<PlayerMotor>().velocityForgiveness = velocityForgiveness;
        // Re-arms the "full" trigger for the next refill.
        flashed = false;
    }

    public void Charge()
    {
        t = ammoTimer;
        anim.SetTrigger("full");
        flashed = true;
    }

    public void SwitchTool(int d)
    {
        int n = (int)projectileSelected + d;
        // Cycle wraps a single step only: Sticky plus 1 gives 3, which becomes 0, and Linear minus
        // 1 gives -1, which becomes 2.
        n = Cycle(0, 2, n);
        LevelDat ld = LevelDat.instance;

        //check to see if available, and pick from there...
        if (!ld.CanUseSticky && !ld.CanUseNorm && !ld.CanUseBouncy)
        {
            // With no type allowed, the selection stays unchanged.
            Debug.Log("You've intentionally set up the leveldata to not allow any bullet type. This breaks a lot of stuff so don't do that.");
            return;
        }
        else
        {
            // The checks run in the order Linear, Bouncy, Sticky, and since at least one type is
            // allowed here every remap ends on an allowed type; for example, with Linear and
            // Bouncy both off, 0 and 1 both end as 2.
            if (!ld.CanUseNorm)
            {
                if (n == 0)
                {
                    if (ld.CanUseBouncy)
                    {
                        n = 1;
                    }
                    else
                    {
                        n = 2;
                    }
                }
            }

            if (!ld.CanUseBouncy)
            {
                if (n == 1)
                {
                    if (ld.CanUseNorm)
                    {
                        n = 0;
                    }
                    else
                    {
                        n = 2;
                    }
                }
            }

            if (!ld.CanUseSticky)
            {
                if (n == 2)
                {
                    if (ld.CanUseNorm)
                    {
                        n = 0;
                    }
                    else
                    {
                        n = 1;
                    }
                }
            }
        }
        projectileSelected = (Projectiles)n;
    }

    int Cycle(int _min, int _max, int _val)
    {
        if(_val < _min)
        {
            return _max;
        }
        else if(_val > _max)
        {
            return _min;
        }

        return _val;

    }

}
