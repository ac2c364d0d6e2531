// The host: does Unity's part for the game's scripts. It loads the scenes that Scenes.cs builds, runs
// the frames, turns typed commands into keyboard and mouse input and prints what the game shows.
using System;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static bool quit;

    public static void Main()
    {
        // Application.Quit raises this event at once, so a command whose frame quits sets the flag
        // and the loop ends before another line is read.
        Application.quitting += () => quit = true;
        Start();
        Console.WriteLine(Report());
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            // Do gives null when the command ran, so the state is reported; otherwise its error
            // text is printed and no frame has run.
            Console.WriteLine(Do(line) ?? Report());
        }
        if (quit)
        {
            Console.WriteLine("the game quit");
        }
    }

    public static void Start()
    {
        Scenes.Register();
        Input.mousePosition = new Vector3(Camera.ScreenWidth / 2, Camera.ScreenHeight / 2, 0);
        // LoadScene only queues the name, and the Frame call below builds the scene at its end.
        // The report after Start therefore reads time 0.02 s, and the title's Start methods run on
        // the first frame that a command runs.
        SceneManager.LoadScene("TitleScreen");
        Engine.Frame();
    }

    // Sets what a keyboard and mouse give on the command's first frame, then runs its frames.
    // Returns what was wrong with the command, or null.
    public static string Do(string line)
    {
        // The appended empty word keeps w[0] and w[1] in range. An empty line gives w[0] "" and so
        // an unknown command, and "click" alone looks for a button named "".
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
        // Each word after the command becomes a number, or int.MinValue when it is not one. The
        // appended word always adds one such marker, so "fire 100" gives n = [100, MinValue] and
        // fails the check below.
        int[] n = w.Skip(1).Select(s => int.TryParse(s, out int v) ? v : int.MinValue).ToArray();
        int needed = w[0] == "fire" ? 2 : new[] { "wait", "left", "right", "tool" }.Contains(w[0]) ? 1 : 0;
        if (n.Take(needed).Contains(int.MinValue))
        {
            return $"{w[0]} needs {(needed == 1 ? "a whole number" : "two whole numbers")}";
        }
        // Commands without a count run one frame. A count of zero or less runs none, and an axis
        // set for it is cleared before any script reads it.
        int frames = 1;
        switch (w[0])
        {
            case "wait":
                frames = n[0];
                break;
            case "left":
            case "right":
                Input.SetAxis("Horizontal", w[0] == "left" ? -1 : 1);
                frames = n[0];
                break;
            case "jump":
                // Pressed buttons and keys count only on the first frame, since Input.EndFrame
                // clears them after every frame.
                Input.Press("Jump");
                break;
            case "up":
                Input.SetAxis("Vertical", 1);
                break;
            case "fire":
                // The mouse position is not reset afterwards, so it stays there for later
                // commands.
                Input.mousePosition = new Vector3(n[0], n[1], 0);
                Input.Press("Fire1");
                break;
            case "tp":
                Input.Press("Fire2");
                break;
            case "w":
                Input.Press(KeyCode.W);
                break;
            case "tool":
                PlayerShoot shooter = UnityEngine.Object.FindObjectOfType<PlayerShoot>();
                if (shooter == null)
                {
                    return "no player here";
                }
                shooter.SwitchTool(n[0]);
                break;
            case "click":
                // Only buttons on active objects are found, and the first with that name is
                // clicked. Its listeners run at once, and a scene load they queue happens at the
                // end of the frame below.
                Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == w[1]);
                if (button == null)
                {
                    return $"no button {w[1]} here";
                }
                button.onClick.Invoke();
                break;
            default:
                return $"unknown command {w[0]}";
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
        // Axes keep their value until set again, unlike pressed buttons, so they are reset here or
        // they would hold into the next command.
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 0);
        return null;
    }

    public static string Report()
    {
        string scene = SceneManager.GetActiveScene().name;
        string text = $"scene {scene}, time {Time.time:0.00} s";
        string[] buttons = UnityEngine.Object.FindObjectsOfType<Button>().Select(b => b.gameObject.name).ToArray();
        if (buttons.Length > 0)
        {
            text += "\nbuttons: " + string.Join(", ", buttons);
        }
        // The level's lines read the Scenes fields, which are valid only while the level built
        // last is the active scene.
        if (scene == Scenes.Level)
        {
            text += Level();
        }
        if (scene == "InBetweenScene")
        {
            LevelCompleteUI ui = Scenes.Results;
            text += $"\nlevel \"{ui.LevelName.text}\", shots \"{ui.myShots.text}\" (par {ui.ParShots.text}), time \"{ui.myTime.text}\" (par {ui.ParTime.text}), grade \"{ui.FinalGrade.text}\"";
        }
        return text;
    }

    static string Level()
    {
        GameObject p = Scenes.Player;
        PlayerShoot shoot = p.GetComponent<PlayerShoot>();
        Projectile shot = shoot.activeProjectile;
        Ammunition ammo = Scenes.Ammo;
        // A RespawnProgress below 1 is shown by P0 as a whole percentage, for example 0.5 as 50
        // with the culture's percent sign.
        return $"\nplayer {p.transform.position} {(p.activeSelf ? "shown" : "hidden")}, {(p.GetComponent<PlayerInfo>().dead ? "dead" : "alive")}, velocity {p.GetComponent<Rigidbody2D>().velocity}, "
            + $"anim {p.GetComponent<SkeletonAnimation>().AnimationName ?? "none"}, facing {(p.transform.localScale.x < 0 ? "left" : "right")}"
            + $"\ntool {shoot.ProjectileSelected}, charge {shoot.Recharge:0.00}, shots {Scenes.Dat.CurShot}, projectile {(shot ? shot.gameObject.name + " at " + shot.transform.position : "none")}"
            + "\ntabs: " + string.Join(", ", Scenes.UI.uiToolTabs.Select(t => t.gameObject.name + (t.enabled ? " on" : " off")))
            + $"\ncamera {Scenes.Cam.transform.position}, size {Camera.main.orthographicSize:0.00}, zone {(Scenes.Cam.activeZone ? Scenes.Cam.activeZone.gameObject.name : "none")}"
            + $"\ncheckpoint {(Scenes.Checkpoint.GetComponent<Animator>().GetBool("State") ? "on" : "off")}, ammunition {(ammo.RespawnProgress < 1 ? $"regrowing {ammo.RespawnProgress:P0}" : "ready")}, "
            + $"button {(Scenes.Button.isPressed ? "pressed" : "up")}, switch {(Scenes.Switch.isPressed ? "on" : "off")}, platform {(Scenes.Platform.State ? "solid" : "faded")}, moving ball at {Scenes.MovingBall.transform.position}"
            + $"\nentrance {(Scenes.Entrance.Open ? "open" : "closed")}, exit {(Scenes.Exit.Open ? "open" : "closed")}";
    }
}
