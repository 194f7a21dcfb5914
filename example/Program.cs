// The start: does the engine's part on the stand-in in stubs/. It builds the scenes in code, runs
// the frames, feeds the typed keys and buttons, and prints what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Scenes must be registered before Load, which calls the scene's builder by name and then sends
// Awake to what it made.
Game.Scenes();
Engine.Load("Intro");
// Each input line is one Step and prints one screen line; the loop ends when input runs out.
for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Game.Step(line));

public static class Game
{
    /// <summary>
    /// Words of a step that match these names are held as keys; left, right, jump and fire go to
    /// the player's button methods instead.
    /// </summary>
    static readonly string[] keys = { "a", "d", "w", "space" };

    public static void Scenes()
    {
        Engine.scenes["Intro"] = () =>
        {
            var dlg = Panel();
            var txt = Make(0, 0).AddComponent<Texto>();
            txt.texto = new[] { "Welcome to the rocks.", "Find the way through." };
            var auto = txt.gameObject.AddComponent<StartAutoDialog>();
            auto.txt = txt;
            auto.dlg = dlg;
            Make(0, 0).AddComponent<SceneController>();
        };
        Engine.scenes["RockLevel"] = () =>
        {
            Panel();
            // The ground is 70 wide and centred at x 25, so it spans x from -10 to 60 with its top
            // at y 0; layer 8 is the bit that collisionLayer 1 << 8 tests.
            Make(25, -0.5f, 70, 1, trigger: false).layer = 8;
            var cam = Make(0, 0);
            cam.transform.localPosition = new Vector3(0, 0, -10);
            var shot = Make(0, 0, 0.3f, 0.3f, trigger: false);
            // Taken out of Engine.objects, the shot is seen by no frame, query or physics step; it
            // only serves as the object handed to the controller's proyectil.
            Engine.objects.Remove(shot);
            shot.AddComponent<Proyectil>().proyectilV = 10;
            shot.AddComponent<Rigidbody2D>();
            // At y 0.5, a 1-high box rests exactly on the ground's top at 0.
            var player = Make(0, 0.5f, 1, 1, "Player", false);
            player.AddComponent<Rigidbody2D>();
            var c = player.AddComponent<CharacterController1>();
            c.moveSpeed = 5;
            c.jumpSpeed = 8;
            c.radius = 0.2f;
            c.collisionLayer = 1 << 8;
            c.collisionPoint = Make(0, -0.5f);
            // As children, the feet point at local y -0.5 and the muzzle at local x 0.8 follow the
            // player, and the muzzle moves to -0.8 when the player's x scale is -1.
            c.collisionPoint.transform.SetParent(player.transform);
            c.proyectilPos = Make(0.8f, 0).transform;
            c.proyectilPos.SetParent(player.transform);
            c.camara = cam.transform;
            c.proyectil = shot;
            player.AddComponent<Respawn>();
            Make(5, 1, 1, 2, "dialog").AddComponent<Texto>().texto = new[] { "Rocks ahead.", "Jump the spikes!" };
            Make(0, 0.5f, 1, 1, "respawn");
            Make(10, 0.5f, 1, 1, "respawn");
            Make(15, 0.5f, 1, 1, "killed").AddComponent<Spikes>();
            Make(0, 0).AddComponent<SceneController>();
        };
    }

    // A GameObject at (x, y); given a size, with a box collider.
    static GameObject Make(float x, float y, float w = 0, float h = 0, string tag = "Untagged", bool trigger = true)
    {
        var g = new GameObject { tag = tag };
        g.transform.localPosition = new Vector3(x, y, 0);
        // With w 0 no collider is added, so h is ignored and the object is a plain point.
        if (w > 0)
        {
            var box = g.AddComponent<Collider2D>();
            box.size = new Vector2(w, h);
            box.isTrigger = trigger;
        }
        return g;
    }

    static DialogController Panel()
    {
        var g = Make(0, 0);
        var dlg = g.AddComponent<DialogController>();
        g.AddComponent<GameManager>();
        var text = Make(0, 0);
        // The Text lives on a child so that Screen reaches it through GetComponentInChildren.
        text.transform.SetParent(g.transform);
        text.AddComponent<Text>();
        return dlg;
    }

    // One typed step: keys and buttons held through its frames, then what the screen shows.
    public static string Step(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var player = Engine.All<CharacterController1>().FirstOrDefault();
        // Intersect drops duplicates, so "d d" holds d once. Engine.Frame clears down after the
        // first frame, so a press counts only there, while a held key lasts all n frames.
        foreach (var w in words.Intersect(keys))
        {
            Engine.keys.Add(w);
            Engine.down.Add(w);
        }
        if (words.Contains("left")) player?.horizontal1(true);
        if (words.Contains("right")) player?.horizontal2(true);
        if (words.Contains("jump")) player?.jmpv(true);
        if (words.Contains("fire")) player?.Fire(true);
        int load = Array.IndexOf(words, "load");
        if (load >= 0) Engine.All<SceneController>().First().changeScene(words[load + 1]);
        // The first all-digit word is the frame count, 1 if there is none: "d 11" holds d for 11
        // frames.
        int n = words.Where(w => w.All(char.IsDigit)).Select(int.Parse).DefaultIfEmpty(1).First();
        for (int i = 0; i < n; i++) Engine.Frame();
        Engine.keys.Clear();
        // Buttons stay pressed through all of the step's frames and are released only here,
        // together with the held keys.
        player?.touchInput(false, false, false, false);
        return Screen();
    }

    /// <summary>
    /// Invariant culture keeps the decimal point whatever the machine's locale: 0.5 prints as 0.50.
    /// </summary>
    static string F(float v) => v.ToString("0.00", CultureInfo.InvariantCulture);

    static string F(Vector3 v) => F(v.x) + "," + F(v.y);

    static string Screen()
    {
        var s = Engine.scene + " t=" + F(Engine.time);
        var p = Engine.All<CharacterController1>().FirstOrDefault();
        if (p != null)
            s += $" player={F(p.transform.position)} scale={F(p.transform.localScale.x)} camera={F(p.camara.position)} shots="
                + string.Join(";", Engine.All<Proyectil>().Select(b => F(b.transform.position)));
        var dlg = Engine.All<DialogController>().First();
        // The dialog shows as hidden when the panel object or one of its parents is inactive.
        return s + (dlg.isActiveAndEnabled ? $" dialog=\"{dlg.GetComponentInChildren<Text>().text}\"" : " dialog=hidden");
    }
}
