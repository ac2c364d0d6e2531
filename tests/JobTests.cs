/*
 * Drives the game from start to finish. Each test starts the program and sends Program.Do text
 * commands: clicks, walking, jumps, tool changes, shots, teleports and frame waits. It then checks
 * the state the scripts leave on the player, projectiles, camera, hazards, elevators and results
 * screen. Most tests begin from Level, and each check depends on how many frames the commands
 * before it let pass.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's singletons are static: the tests run one after another, each from a scene load.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of the game, through the example's scenes, frames and commands.
public class JobTests
{
    /// <summary>
    /// These are read anew on each use rather than stored, so after a respawn or a scene load they
    /// reach the current player object.
    /// </summary>
    static GameObject Player => Scenes.Player;

    static Vector2 At => Player.transform.position;

    static PlayerShoot Shooter => Player.GetComponent<PlayerShoot>();

    static bool Dead => Player.GetComponent<PlayerInfo>().dead;

    static string Scene => SceneManager.GetActiveScene().name;

    static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            // Assert.Null fails on any non-null result and shows it, so the first command that
            // returns something stops the test there.
            Assert.Null(Program.Do(command));
        }
    }

    // The level, once the entrance elevator has let the player out and the charge is full.
    static void Level()
    {
        Program.Start();
        Run("click Play", "wait 230");
    }

    static void Place(float x, float y)
    {
        // Sets the position directly and leaves the Rigidbody2D velocity as it was; the physics
        // stub reads the new position on its next step.
        Player.transform.position = new Vector3(x, y, 0);
    }

    static GameObject Crate(float x, float y)
    {
        // The stub's Rigidbody2D starts unconstrained with gravity scale 1, and BoxCollider2D
        // defaults to 1 by 1, so the crate falls and rests on what it lands on.
        GameObject crate = new GameObject("Crate", typeof(Rigidbody2D), typeof(BoxCollider2D));
        crate.transform.position = new Vector3(x, y, 0);
        return crate;
    }

    [Fact]
    public void GameFlow()
    {
        Program.Start();
        GameManager first = GameManager.instance;
        Program.Start();
        Run("wait 1");
        // Two starts give two GameManagers; after one frame only the first instance is left.
        Assert.Same(first, Object.FindObjectsOfType<GameManager>().Single());
        bool quit = false;
        Application.quitting += () => quit = true;
        Run("click Quit");
        Assert.True(quit);
        Run("click Play");
        Assert.Equal(Scenes.Level, Scene);
    }

    [Fact]
    public void MoveAndJump()
    {
        Level();
        float x = At.x;
        Run("right 20");
        // Twenty frames of walking move about 1.9 units, compared to two decimal places.
        Assert.Equal(1.9f, At.x - x, 2);
        Assert.True(Player.transform.localScale.x > 0);
        Assert.Equal("walk", Player.GetComponent<SkeletonAnimation>().AnimationName);
        // One frame left turns the player to face left, then the jump and ten frames lift them
        // above y = 2 while the descend animation plays.
        Run("left 1", "jump", "wait 10");
        Assert.True(Player.transform.localScale.x < 0 && At.y > 2);
        Assert.Equal("descend", Player.GetComponent<SkeletonAnimation>().AnimationName);
        Run("jump");
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y < 7, "no jump in the air");
        Run("wait 100");
        // From x = 21.5 the player falls below minYBound within 80 frames.
        Place(21.5f, 1);
        Run("wait 80");
        Assert.True(Dead, "falling under minYBound kills");
        Run("wait 100");
    }

    [Fact]
    public void Shoot()
    {
        Level();
        Vector2 head = At + new Vector2(0, 0.5f);
        // From the default Bouncy, tool -1 steps back to Linear.
        Run("tool -1", "fire 700 330");
        Projectile shot = Shooter.activeProjectile;
        Assert.IsType<LinearProjectile>(shot);
        // The shot appears one unit from the head, which is the player's position raised by 0.5.
        Assert.Equal(1, ((Vector2)shot.transform.position - head).magnitude, 3);
        Assert.Equal(1, Scenes.Dat.CurShot);
        Vector2 from = shot.transform.position;
        Run("wait 10");
        // Ten frames move it three units, 0.3 a frame.
        Assert.Equal(3, ((Vector2)shot.transform.position - from).magnitude, 3);
        Run("fire 400 0", "wait 5");
        // The second shot is aimed at the bottom edge of the screen. Firing it removes the first
        // shot, and the second itself hits something within 5 frames.
        Assert.True(shot == null, "a new shot replaces the live one");
        Assert.True(Shooter.activeProjectile == null, "Linear is destroyed on hitting something");

        Run("tool 1", "fire 600 450");
        Rigidbody2D bouncy = Shooter.activeProjectile.GetComponent<Rigidbody2D>();
        Run("wait 1");
        Vector2 pushed = bouncy.velocity;
        // After one frame, gravity has taken about 9.81 × 0.02 ≈ 0.2 from the vertical speed, so
        // adding 0.2 back gives the launch speed of 10, to one decimal.
        Assert.Equal(10, new Vector2(pushed.x, pushed.y + 0.2f).magnitude, 1);
        Run("wait 5");
        // The stub has no drag, so an unchanged x speed with a lower y speed shows that gravity
        // alone acted after the push.
        Assert.True(bouncy.velocity.x == pushed.x && bouncy.velocity.y < pushed.y, "one push, then it falls");

        // Aimed lower, the Sticky shot meets a surface within 30 frames; keeping the same position
        // 10 frames later shows it has stuck.
        Run("tool 1", "fire 600 200", "wait 30");
        Transform sticky = Shooter.activeProjectile.transform;
        Vector2 stuck = sticky.position;
        Run("wait 10");
        Assert.Equal(stuck, (Vector2)sticky.position);
    }

    [Fact]
    public void Teleport()
    {
        Level();
        Run("tool -1", "fire 700 330", "wait 9", "jump");
        Transform shot = Shooter.activeProjectile.transform;
        Run("tp");
        Assert.Equal((Vector2)shot.position, At);
        Assert.True(At.x > 3);
        Assert.Empty(Object.FindObjectsOfType<Projectile>());
        // Teleporting leaves two Destroyer objects, and they are gone 30 frames later.
        Assert.Equal(2, Object.FindObjectsOfType<Destroyer>().Length);
        Assert.Equal(0, Shooter.Recharge);
        Assert.Equal(Vector2.zero, Player.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(1, Player.GetComponent<PlayerMotor>().velocityForgiveness);
        // The stub Animator keeps a trigger set until it is reset. Clearing full here means the
        // later GetBool proves that recharging set it again.
        Player.GetComponent<Animator>().ResetTrigger("full");
        Run("wait 30");
        Assert.Empty(Object.FindObjectsOfType<Destroyer>());
        Assert.Equal(0.6f, Player.GetComponent<Rigidbody2D>().gravityScale, 2);
        Run("wait 75");
        // The charge is back to 1 by 105 frames after the teleport.
        Assert.Equal(1, Shooter.Recharge);
        Assert.True(Player.GetComponent<Animator>().GetBool("full"));
    }

    [Fact]
    public void ChooseTheProjectile()
    {
        Level();
        Assert.Equal(PlayerShoot.Projectiles.Bouncy, Shooter.ProjectileSelected);
        Run("tool 1");
        Assert.Equal(PlayerShoot.Projectiles.Sticky, Shooter.ProjectileSelected);
        Run("tool 1");
        Assert.Equal(PlayerShoot.Projectiles.Linear, Shooter.ProjectileSelected);
        Run("tool -1");
        Assert.Equal(PlayerShoot.Projectiles.Sticky, Shooter.ProjectileSelected);
        // With every kind allowed, every tab stays enabled.
        Assert.All(Scenes.UI.uiToolTabs, tab => Assert.True(tab.enabled));
    }

    [Fact]
    public void DisallowedKindsAreSkippedAndTheirTabsOff()
    {
        // Scenes.Allowed is static. It is set before the scene loads and restored in finally, so
        // the tests that run afterwards see every kind allowed.
        Scenes.Allowed = new[] { true, false, true };
        try
        {
            Level();
            Assert.Equal(new[] { true, false, true }, Scenes.UI.uiToolTabs.Select(tab => tab.enabled));
            // The selection starts on Linear, not Bouncy as in the test above, so the disallowed
            // kind changes the starting pick.
            Assert.Equal(PlayerShoot.Projectiles.Linear, Shooter.ProjectileSelected);
            Run("tool -1");
            Assert.Equal(PlayerShoot.Projectiles.Sticky, Shooter.ProjectileSelected);
            // Two steps forward from Sticky end on Linear, which one step reaches when every kind
            // is allowed, so a step skips the disallowed kind.
            Run("tool 1", "tool 1");
            Assert.Equal(PlayerShoot.Projectiles.Linear, Shooter.ProjectileSelected);
        }
        finally
        {
            Scenes.Allowed = new[] { true, true, true };
        }
    }

    [Fact]
    public void Ammunition()
    {
        Level();
        Collider2D ammo = Scenes.Ammo.GetComponent<Collider2D>();
        SpriteRenderer sprite = Scenes.Ammo.GetComponentInChildren<SpriteRenderer>();
        Run("right 80");
        // After 80 frames of walking right, the pickup is full, at progress 1.
        Assert.Equal(1, Scenes.Ammo.RespawnProgress);
        Run("tool -1", "fire 0 300", "wait 2", "tp", "right 20");
        // tp empties the charge, as the Teleport test shows, so a charge of 1 here comes from the
        // pickup.
        Assert.Equal(1, Shooter.Recharge);
        Assert.True(Scenes.Ammo.RespawnProgress < 0.2f && !ammo.enabled);
        // While respawning, the pickup is half transparent and its collider is off; 150 frames
        // restore both.
        Assert.Equal(0.5f, sprite.color.a);
        Run("wait 150");
        Assert.True(Scenes.Ammo.RespawnProgress == 1 && ammo.enabled);
        Assert.Equal(1, sprite.color.a);
    }

    [Fact]
    public void Camera()
    {
        Level();
        Run("fire 600 450");
        // Firing starts a shake, which has ended 8 frames later.
        Assert.Equal(CamScript.Effect.Shake, Scenes.Cam.currentEffect);
        Run("wait 8");
        Assert.Equal(CamScript.Effect.None, Scenes.Cam.currentEffect);
        // Screen point (400, 300) is the middle of the stub's 800 by 600 screen, which
        // ScreenToWorldPoint maps to the camera's own x and y.
        Input.mousePosition = new Vector3(400, 300, 0);
        Run("right 60");
        // Running widens the view past 7.5. Once the player stops, 400 frames settle the size
        // between 7 and 7.05 and bring the camera over the player's x.
        Assert.True(UnityEngine.Camera.main.orthographicSize > 7.5f, "zooms out with speed");
        Run("wait 400");
        Assert.InRange(UnityEngine.Camera.main.orthographicSize, 7, 7.05f);
        Assert.Equal(At.x, Scenes.Cam.transform.position.x, 1);

        // At x = 40 the camera takes Scenes.Zone as active, widens to nearly 9 and rises to y = 7.
        // Back at x = 30 it drops the zone and returns to y = 1.
        Place(40, 1);
        Run("wait 300");
        Assert.Same(Scenes.Zone, Scenes.Cam.activeZone);
        Assert.InRange(UnityEngine.Camera.main.orthographicSize, 8.9f, 9);
        Assert.Equal(7, Scenes.Cam.transform.position.y, 1);
        Place(30, 1);
        Run("wait 300");
        Assert.True(Scenes.Cam.activeZone == null);
        Assert.Equal(1, Scenes.Cam.transform.position.y, 1);

        // A scene with a camera and no player: Awake says so, and no frame fails.
        Engine.Scenes["TitleScreen"] += () => new GameObject("Camera", typeof(CamScript), typeof(UnityEngine.Camera)).tag = "MainCamera";
        System.IO.TextWriter console = System.Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        // Console output is captured over five frames so the test can read what CamScript printed,
        // then the earlier writer is put back.
        System.Console.SetOut(log);
        GameManager.instance.MoveTo("TitleScreen");
        Run("wait 5");
        System.Console.SetOut(console);
        Assert.Contains("Could not find a player object", log.ToString());
        Assert.DoesNotContain("error in", log.ToString());
    }

    [Fact]
    public void Checkpoint()
    {
        Level();
        Animator flag = Scenes.Checkpoint.GetComponent<Animator>();
        Assert.False(flag.GetBool("State"));
        Run("right 110");
        Assert.True(flag.GetBool("State"));
    }

    [Fact]
    public void Hazards()
    {
        Level();
        // Three crates are dropped: one at x = 14, one at x = 16 and one at (44, 11). After 300
        // frames only the one at x = 16 remains.
        GameObject onBall = Crate(14, 3), onFloor = Crate(16, 3), inField = Crate(44, 11);
        // Both start outside the ball's range, so the first sample replaces them.
        float low = 10, high = -10;
        for (int i = 0; i < 300; i++)
        {
            Run("wait 1");
            low = System.Math.Min(low, Scenes.MovingBall.transform.position.y);
            high = System.Math.Max(high, Scenes.MovingBall.transform.position.y);
        }
        Assert.True(onBall == null && inField == null && onFloor != null);
        // The ball travels between about y = 1.1 and y = 5.4.
        Assert.Equal(1.1f, low, 1);
        Assert.Equal(5.4f, high, 1);
        Assert.Equal(2, Object.FindObjectsOfType<BoxCollider2D>().Count(c => c.gameObject.name == "Post"));

        DeathPlatform platform = Scenes.Platform;
        bool solid = platform.State;
        // Within 101 frames the platform switches state. The box and circle colliders are then
        // enabled opposite to each other, and alpha is 1 when State is true and 0.2 otherwise.
        Run("wait 101");
        Assert.NotEqual(solid, platform.State);
        Assert.Equal(platform.State, platform.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(!platform.State, platform.GetComponentInChildren<CircleCollider2D>().enabled);
        Assert.Equal(platform.State ? 1 : 0.2f, platform.PlatformRenderer.color.a);

        Run("left 60");
        // Waits up to 250 frames, stopping as soon as the player object goes inactive.
        for (int i = 0; i < 250 && Player.activeSelf; i++)
        {
            Run("wait 1");
        }
        Assert.True(Dead, "the moving ball kills");
        Run("wait 100");
    }

    [Fact]
    public void DeathAndRespawn()
    {
        Level();
        // A Sticky shot is left in the level first, so the test can check that death removes it.
        Run("tool 1", "fire 200 450", "wait 60", "right 125");
        Assert.True(Shooter.activeProjectile != null);
        while (Player.activeSelf)
        {
            Run("right 1");
        }
        Assert.True(Dead);
        Assert.Single(Object.FindObjectsOfType<Destroyer>());
        Assert.True(Shooter.activeProjectile == null);
        // After dying, the player stays hidden for at least 95 frames and returns alive within 10
        // more, at x = 11 to the nearest whole unit.
        Run("wait 95");
        Assert.False(Player.activeSelf);
        Run("wait 10");
        Assert.True(Player.activeSelf && !Dead);
        Assert.Equal(11, At.x, 0);
    }

    [Fact]
    public void ButtonAndSwitch()
    {
        Level();
        // The crate falls onto the button, and the player stands beside it at x = 27.5.
        GameObject crate = Crate(26.5f, 3);
        Place(27.5f, 1);
        Run("wait 30");
        Assert.True(Scenes.Button.isPressed);
        for (int i = 0; i < 20; i++)
        {
            Run("right 1");
            Assert.True(Scenes.Button.isPressed, "the crate still rests on it");
        }
        // Within 2 frames of the crate's removal nothing holds the button, and the switch is up as
        // well.
        Object.Destroy(crate);
        Run("wait 2");
        Assert.False(Scenes.Button.isPressed || Scenes.Switch.isPressed);
        Run("right 50");
        Assert.True(Scenes.Switch.isPressed);
    }

    [Fact]
    public void Elevators()
    {
        Program.Start();
        Run("click Play", "wait 80");
        // At 80 frames the player is still hidden in the open entrance elevator, and the camera
        // targets the elevator. By 130 frames the player is out, the camera targets them and the
        // right door has slid past x = 1. By 155 frames both elevators are closed.
        Assert.True(!Player.activeSelf && Scenes.Entrance.Open && Scenes.Entrance.MonkaS.activeSelf);
        Assert.Same(Scenes.Entrance.transform, Scenes.Cam.Target);
        Run("wait 50");
        Assert.True(Player.activeSelf && !Scenes.Entrance.MonkaS.activeSelf);
        Assert.Same(Player.transform, Scenes.Cam.Target);
        Assert.True(Scenes.Entrance.DoorR.transform.localPosition.x > 1);
        Run("wait 25");
        Assert.False(Scenes.Entrance.Open || Scenes.Exit.Open);

        // At x = 47.5 the exit elevator opens within 2 frames, and w takes the player in.
        Place(47.5f, 1);
        Run("wait 2");
        Assert.True(Scenes.Exit.Open);
        Run("w");
        Assert.True(!Player.activeSelf && Scenes.Exit.MonkaS.activeSelf);
        // The level stays loaded through 145 frames of the ride, and InBetweenScene is active 10
        // frames later.
        Run("wait 145");
        Assert.Equal(Scenes.Level, Scene);
        Run("wait 10");
        Assert.Equal("InBetweenScene", Scene);
    }

    [Fact]
    public void LevelRecordAndResults()
    {
        Level();
        Run("fire 600 450", "fire 600 450");
        LevelDat dat = Scenes.Dat;
        Assert.Equal(2, dat.CurShot);
        // The expected time is 232 frames of 0.02 seconds, about 4.64: the 230 waited in Level
        // plus the two fire commands.
        Assert.Equal(232 * 0.02f, dat.CurTime, 1);
        Place(47.5f, 1);
        Run("wait 2", "w", "wait 155");
        LevelCompleteUI ui = Scenes.Results;
        UnityEngine.UI.Text[] texts = { ui.LevelName, ui.myShots, ui.myTime, ui.FinalGrade };
        string[] lines = { "Level1", "2", dat.CurTime.ToString(), "A" };
        int[] shown = new int[4];
        int frame = 1;
        for (; frame < 2000 && !ui.Continue.gameObject.activeSelf; frame++)
        {
            Run("wait 1");
            for (int i = 0; i < 4; i++)
            {
                // Records the first frame on which each field shows its expected text; 0 means not
                // reached yet.
                shown[i] = shown[i] == 0 && texts[i].text == lines[i] ? frame : shown[i];
            }
        }
        Assert.True(ui.Continue.gameObject.activeSelf);
        // shown must already be in ascending order, so with shown[0] above 0 every field was
        // reached, in the order name, shots, time, grade. shown[3] below frame puts the grade
        // before Continue appeared.
        Assert.Equal(shown.OrderBy(f => f), shown);
        Assert.True(shown[0] > 0 && shown[3] < frame);
        Assert.Equal(("5", "60"), (ui.ParShots.text, ui.ParTime.text));
        // Continue leads back to TitleScreen.
        Run("click Continue");
        Assert.Equal("TitleScreen", Scene);
    }
}
