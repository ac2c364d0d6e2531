// Builds the game's three scenes in code, as Unity would load them from its scene files, with the
// inspector values that a level designer would set.
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    public const string Level = "Level1";
    /// <summary>
    /// Every Box goes on this layer, and the player's ground mask below selects only it, as 1
    /// &lt;&lt; 8 = 256. The player, triggers and the moving ball are put back on layer 0, so they
    /// are not ground.
    /// </summary>
    const int GroundLayer = 8;

    // What the level designer ticks in LevelDat's inspector: Linear, Bouncy, Sticky.
    public static bool[] Allowed = { true, true, true };

    // The objects of the last level or results scene built, for the report and the tests.
    public static GameObject Player;
    /// <summary>
    /// Each scene build overwrites the fields it sets. After a scene change the old ones point at
    /// destroyed objects, which compare equal to null.
    /// </summary>
    public static CamScript Cam;
    public static LevelDat Dat;
    public static UIController UI;
    public static ElevatorScript Entrance, Exit;
    public static CheckpointScript Checkpoint;
    public static Ammunition Ammo;
    public static ButtonBehavior Button;
    public static SwitchBehavior Switch;
    public static DeathPlatform Platform;
    public static DeathBall Ball;
    public static MovingDeathBall MovingBall;
    public static Field Field;
    public static ZoneScript Zone;
    public static LevelCompleteUI Results;

    /// <summary>
    /// Must run before the first scene load, since loading looks the name up in Engine.Scenes and
    /// an unregistered name throws.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["TitleScreen"] = BuildTitle;
        Engine.Scenes[Level] = BuildLevel;
        Engine.Scenes["InBetweenScene"] = BuildResults;
    }

    static void BuildTitle()
    {
        Add<GameManager>("GameManager").deathPart = Particles("DeathParticles", 1);
        // The listeners read GameManager.instance only when clicked, since the builder runs before
        // any Awake.
        UIButton("Play", () => GameManager.instance.MoveTo(Level));
        UIButton("Quit", () => GameManager.instance.CloseGame());
    }

    static void BuildLevel()
    {
        // The floor's top is at y 0, with a gap from x 20 to 23; the button and the switch sit flush in it.
        Box("Floor", 4, -0.5f, 32, 1);
        Box("Floor", 24.5f, -0.5f, 3, 1);
        // Boxes are placed by centre: the button spans x 26 to 28 and the switch x 30 to 32, with
        // floor from 23 to 26, 28 to 30 and 32 to 52.
        Button = Box("Button", 27, -0.5f, 2, 1, typeof(ButtonBehavior)).GetComponent<ButtonBehavior>();
        Box("Floor", 29, -0.5f, 2, 1);
        Switch = Box("Switch", 31, -0.5f, 2, 1, typeof(SwitchBehavior)).GetComponent<SwitchBehavior>();
        Box("Floor", 42, -0.5f, 20, 1);
        // The walls span x -13 to -12 and 52 to 53, from y -1 to 11, closing both ends of the
        // floor.
        Box("Wall", -12.5f, 5, 1, 12);
        Box("Wall", 52.5f, 5, 1, 12);

        Player = Box("Player", 0, 1, 1, 2, typeof(Rigidbody2D), typeof(PlayerMotor), typeof(PlayerShoot), typeof(PlayerInfo), typeof(SkeletonAnimation), typeof(Animator));
        // Box put the player on the ground layer; layer 0 keeps its own collider out of the ground
        // mask. Its 1 by 2 box, centred at y 1, stands on the floor's top.
        Player.layer = 0;
        Player.tag = "Player";
        Child("Muzzle", Player.transform);
        Engine.Set(Player.GetComponent<PlayerMotor>(), ("speed", 5f), ("jumpSpeed", 8f), ("distToGround", 1f), ("radius", 0.25f), ("ground", (LayerMask)(1 << GroundLayer)));
        GameObject[] projectiles = { Projectile("Linear", typeof(LinearProjectile), 15, 0), Projectile("Bouncy", typeof(BouncyProjectile), 500, 1), Projectile("Sticky", typeof(StickyProjectile), 500, 1) };
        Engine.Set(Player.GetComponent<PlayerShoot>(), ("projectilePrefabs", projectiles), ("shakeOnShoot", 0.1f), ("velocityForgiveness", 1f), ("distToHead", 0.5f), ("ammoTimer", 2f),
            ("tpParticlesIn", Particles("TeleportIn", 0.5f)), ("tpParticlesOut", Particles("TeleportOut", 0.5f)), ("anim", Player.GetComponent<Animator>()));

        Cam = Add<CamScript>("Camera", 0, 2);
        Cam.gameObject.tag = "MainCamera";
        Cam.gameObject.AddComponent<Camera>().orthographicSize = 7;
        Cam.Target = Player.transform;

        Dat = Add<LevelDat>("LevelDat");
        Dat.SceneName = Level;
        Dat.NextScene = "TitleScreen";
        Dat.ShotPar = 5;
        Dat.TargetTime = 60;
        Dat.minYBound = -10;
        // Allowed is read only here, so a change to it takes effect the next time the level is
        // built.
        Dat.CanUseNorm = Allowed[0];
        Dat.CanUseBouncy = Allowed[1];
        Dat.CanUseSticky = Allowed[2];
        UI = Add<UIController>("UI");
        UI.uiToolTabs = new[] { Add<Image>("Linear tab"), Add<Image>("Bouncy tab"), Add<Image>("Sticky tab") };

        // Elevators are 2 by 3 triggers centred at y 2. The entrance spans x -1 to 1 around the
        // player's start, and the exit spans x 47 to 49 on the last floor piece.
        Entrance = Elevator("Entrance", 0, true);
        Exit = Elevator("Exit", 48, false);
        Checkpoint = Trigger("Checkpoint", 11, 1, 1, 2, typeof(CheckpointScript), typeof(Animator)).GetComponent<CheckpointScript>();
        Ammo = Trigger("Ammunition", 8, 1, 1, 1, typeof(Ammunition)).GetComponent<Ammunition>();
        Child("Sprite", Ammo.transform).AddComponent<SpriteRenderer>();
        Engine.Set(Ammo, ("respawnTimer", 3f), ("growingColor", new Color(1, 1, 1, 0.5f)));
        Ball = Trigger("DeathBall", 14, 0.5f, 1, 1, typeof(DeathBall)).GetComponent<DeathBall>();

        // Moves up and down between two posts: its solid part, tall and thin, turns it back at the
        // posts; its killing trigger, wide and short, reaches a player beside it but never a post.
        Box("Post", -7, 0.25f, 1, 0.5f);
        Box("Post", -7, 6.25f, 1, 0.5f);
        MovingBall = Box("MovingDeathBall", -7, 3, 0.4f, 1.2f, typeof(Rigidbody2D), typeof(MovingDeathBall)).GetComponent<MovingDeathBall>();
        MovingBall.gameObject.layer = 0;
        MovingBall.GetComponent<Rigidbody2D>().gravityScale = 0;
        // This collider is added after the Box's solid one, so GetComponent<BoxCollider2D> still
        // returns the solid one.
        BoxCollider2D killer = MovingBall.gameObject.AddComponent<BoxCollider2D>();
        // The posts are solid from y 0 to 0.5 and from 6 to 6.5, so the 1.2 tall body keeps its
        // centre between 1.1 and 5.4. The 0.6 tall trigger then stays between y 0.8 and 5.7, clear
        // of both posts, while its 1.6 width reaches 0.3 beyond each side of the 1 wide posts.
        killer.size = new Vector2(1.6f, 0.6f);
        killer.isTrigger = true;
        Engine.Set(MovingBall, ("speed", 2f));

        Platform = Box("DeathPlatform", 38, 4, 3, 0.5f, typeof(DeathPlatform), typeof(SpriteRenderer)).GetComponent<DeathPlatform>();
        Platform.PlatformRenderer = Platform.GetComponent<SpriteRenderer>();
        Child("Spike", Platform.transform).AddComponent<CircleCollider2D>().radius = 0.25f;
        // The zone spans x 35 to 45 and y 0 to 6, covering the platform at x 36.5 to 39.5 and the
        // floor below it.
        Field = Trigger("Field", 44, 9, 4, 2, typeof(Field)).GetComponent<Field>();
        Zone = Trigger("Zone", 40, 3, 10, 6, typeof(ZoneScript)).GetComponent<ZoneScript>();
        Zone.minOrthSize = 9;
        Zone.maxOrthSize = 12;
        Zone.accents.Add(new Vector2(-2, 1));
        Zone.accents.Add(new Vector2(2, 1));
    }

    static void BuildResults()
    {
        LevelCompleteUI ui = Results = Add<LevelCompleteUI>("LevelCompleteUI");
        ui.LevelName = Add<Text>("LevelName");
        ui.myShots = Add<Text>("Shots");
        ui.myTime = Add<Text>("Time");
        ui.ParShots = Add<Text>("ParShots");
        ui.ParTime = Add<Text>("ParTime");
        ui.FinalGrade = Add<Text>("Grade");
        ui.Continue = UIButton("Continue", () => ui.GoNext());
    }

    static T Add<T>(string name, float x = 0, float y = 0) where T : Component
    {
        // The component is added together with the object, so the GetComponent below returns it.
        GameObject go = new GameObject(name, typeof(T));
        go.transform.position = new Vector3(x, y, 0);
        return go.GetComponent<T>();
    }

    static GameObject Child(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        // Setting the parent keeps the new object's world position at the origin, so the local
        // position is zeroed afterwards to put the object on its parent.
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    // A solid box on the ground layer.
    static GameObject Box(string name, float x, float y, float width, float height, params Type[] types)
    {
        GameObject go = Add<BoxCollider2D>(name, x, y).gameObject;
        go.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
        go.layer = GroundLayer;
        foreach (Type type in types)
        {
            go.AddComponent(type);
        }
        return go;
    }

    static GameObject Trigger(string name, float x, float y, float width, float height, params Type[] types)
    {
        // Reuses Box, then makes it a trigger and takes it off the ground layer so the ground mask
        // ignores it.
        GameObject go = Box(name, x, y, width, height, types);
        go.GetComponent<BoxCollider2D>().isTrigger = true;
        go.layer = 0;
        return go;
    }

    // Its doors and its passenger (MonkaS, hidden) are children; its trigger is what opens an exit.
    static ElevatorScript Elevator(string name, float x, bool entrance)
    {
        ElevatorScript e = Trigger(name, x, 2, 2, 3, typeof(ElevatorScript)).GetComponent<ElevatorScript>();
        e.EnteranceElevator = entrance;
        e.DoorL = Child("DoorL", e.transform);
        e.DoorR = Child("DoorR", e.transform);
        e.MonkaS = Child("MonkaS", e.transform);
        e.MonkaS.SetActive(false);
        return e;
    }

    static GameObject Projectile(string name, Type type, float speed, float gravity)
    {
        // The type must derive from Projectile, or the GetComponent<Projectile> below gives null
        // and Set fails.
        GameObject p = new GameObject(name, typeof(Rigidbody2D), typeof(CircleCollider2D), type);
        p.GetComponent<Rigidbody2D>().gravityScale = gravity;
        p.GetComponent<CircleCollider2D>().radius = 0.2f;
        Engine.Set(p.GetComponent<Projectile>(), ("speed", speed));
        // Prefab takes the template out of the scene, so it never updates and is never found, but
        // Instantiate can still copy it.
        return Engine.Prefab(p);
    }

    static GameObject Particles(string name, float life)
    {
        Destroyer d = Add<Destroyer>(name);
        d.life = life;
        return Engine.Prefab(d.gameObject);
    }

    static Button UIButton(string name, UnityAction onClick)
    {
        Button b = Add<Button>(name);
        b.onClick.AddListener(onClick);
        return b;
    }
}
