/*
 * Does the player's part: runs one typed command on the scene, as the player's pointer, keys and
 * buttons would, with the frames it takes, then prints a status line.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Each simulated frame lasts this many seconds; commands that take time become a whole number
    /// of such frames, so one second is 30 frames.
    /// </summary>
    public const float Step = 1f / 30;

    public static void Run(string line)
    {
        // Splitting with RemoveEmptyEntries lets repeated spaces pass, so "wait  2" reads as two
        // words; a blank line returns before any status is printed.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // Parsing with the invariant culture reads "0.5" the same on any system locale; a missing
        // word throws IndexOutOfRangeException and a bad number FormatException, which the reading
        // loop reports as an unreadable command.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words[0])
        {
            case "wait":
                Frames(Number(1));
                break;
            case "net":
                Application.internetReachability = words[1] == "none" ? NetworkReachability.NotReachable
                    : words[1] == "mobile" ? NetworkReachability.ReachableViaCarrierDataNetwork : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "key":
                // ToUpper lets "d" name KeyCode.D, and an unknown key throws ArgumentException.
                // Frame clears the keys at its end, so the press is seen by exactly one frame.
                Host.PressKey(Enum.Parse<KeyCode>(words[1].ToUpper()));
                Frames(Step);
                break;
            case "click":
                // A button counts only if it is active in the hierarchy and registered in
                // Scene.Buttons; its handler is called directly, as a click would, and then one
                // frame runs.
                if (OnScreen(words[1]) is GameObject button && Scene.Buttons.TryGetValue(button, out var onClick))
                {
                    onClick();
                    Frames(Step);
                }
                else
                {
                    Console.WriteLine($"no button {words[1]} on the screen");
                }
                break;
            case "drag":
                Drag(words[1], Number(2), Number(3));
                break;
            case "tap":
                Hold(Number(1), Number(2), 0, 0, Step);
                break;
            case "hold":
                Hold(Number(1), Number(2), 0, 0, Number(3));
                break;
            case "stir":
                Hold(Number(1), Number(2), .5f, 1, Number(3));
                break;
            case "show":
                Show(words[1]);
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        // The status follows every command that gets this far, unknown ones included, but not one
        // that threw.
        Console.WriteLine(Status());
    }

    /// <summary>
    /// Host.Find prefers an active object of that name, so null here means no object of that name
    /// is shown.
    /// </summary>
    static GameObject OnScreen(string name) => Host.Find(name) is GameObject obj && obj.activeInHierarchy ? obj : null;

    static void Frames(float seconds)
    {
        // The frame count is seconds divided by Step, rounded, with at least one: "wait 1" runs 30
        // frames, "wait 0" runs one.
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Step)); i++)
        {
            Host.Frame(Step);
        }
    }

    /// <summary>Holds the pointer on (x, y), circling round it at the given radius and turns a second, then lets go.</summary>
    static void Hold(float x, float y, float radius, float turns, float seconds)
    {
        // "hold 2" gives 60 frames pressed; "tap" gives one, so a tap is one pressed frame and one
        // release frame.
        int frames = Math.Max(1, (int)Math.Round(seconds / Step));
        for (int i = 0; i < frames; i++)
        {
            // i * Step is the elapsed time, so turns is revolutions per second: for "stir" (radius
            // 0.5, one turn) frame 15 has angle π and puts the pointer at (x - 0.5, y). With
            // radius 0 the pointer stays on the point.
            double angle = 2 * Math.PI * turns * i * Step;
            Host.SetPointer(x + radius * (float)Math.Cos(angle), y + radius * (float)Math.Sin(angle), true);
            Host.Frame(Step);
        }
        // The release frame lets GetMouseButtonUp see the pointer let go, as wasHeld is still true
        // from the last pressed frame.
        Host.SetPointer(x, y, false);
        Host.Frame(Step);
    }

    /// <summary>Presses on the object, as its pointer-down trigger (its own or a parent's) calls DragObj, and moves it to (x, y).</summary>
    static void Drag(string name, float x, float y)
    {
        var obj = OnScreen(name);
        // When the object has no DragAndDrop its parent's is used, which is how "MouldsTable"
        // drags the whole Kitchen in stage 5.
        var drag = obj == null ? null : obj.GetComponent<DragAndDrop>() ?? obj.transform.parent?.gameObject.GetComponent<DragAndDrop>();
        // An object whose Image is switched off is treated as absent even though it is active.
        if (drag == null || obj.GetComponent<Image>()?.enabled == false)
        {
            Console.WriteLine($"nothing to drag named {name} on the screen");
            return;
        }
        var from = obj.transform.position;
        // The pointer is pressed at the object's own position before DragObj, so the drag starts
        // from where the object is.
        Host.SetPointer(from.x, from.y, true);
        drag.DragObj();
        const int frames = 10;
        // The path is always ten frames, whatever the distance: at i = 5 the pointer is halfway
        // between the start and (x, y).
        for (int i = 1; i <= frames; i++)
        {
            Host.SetPointer(from.x + (x - from.x) * i / frames, from.y + (y - from.y) * i / frames, true);
            Host.Frame(Step);
        }
        Host.SetPointer(x, y, false);
        Host.Frame(Step);
    }

    static void Show(string name)
    {
        // Unlike OnScreen, Find here also reports hidden objects, so "show" can tell hidden from
        // missing.
        var obj = Host.Find(name);
        if (obj == null)
        {
            Console.WriteLine($"nothing named {name}");
            return;
        }
        var image = obj.GetComponent<Image>();
        // The cast to Vector2 drops z, and Vector2 prints with up to two decimals.
        Console.WriteLine($"{name}: {(obj.activeInHierarchy ? "shown" : "hidden")}, at {(Vector2)obj.transform.position}"
            + (image == null ? "" : $", sprite {image.sprite?.ToString() ?? "none"}, colour {image.color}{(image.enabled ? "" : ", image off")}")
            + (obj.GetComponent<Animator>() is Animator animator ? ", animation " + (animator.state ?? "none") : "")
            + (obj.GetComponent<Slider>() is Slider slider ? $", slider {slider.value:0.##}" : ""));
    }

    public static string Status()
    {
        var game = UnityEngine.Object.FindObjectOfType<GameManager>();
        // The first stage active in the hierarchy is the current one; null is printed as "no
        // stage".
        var stage = game.AllStages.FirstOrDefault(s => s.activeInHierarchy);
        // Each window counts as open only while active in the hierarchy.
        var open = new[] { "LevelCompliteWindow", "GameOverWindow", "WaitAdsPanel", "NoNetwork", "Tutorial" }.Where(n => OnScreen(n) != null);
        return $"[LevelScore {game.LevelScore}, {stage?.name ?? "no stage"}; open: {string.Join(", ", open.DefaultIfEmpty("none"))}]";
    }
}
