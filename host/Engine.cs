// Plays the engine's part for the scripts in src/: builds the two scenes in code (blank placeholder art and sound),
// runs the frames and takes a user's clicks and typing from standard input, printing what the screen shows.
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Engine
{
    /// <summary>
    /// Scripts whose Start has already run, so each script gets Start once, on the first frame it
    /// is seen; Load clears the set so a new scene's scripts start afresh.
    /// </summary>
    static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
    /// <summary>
    /// Box pairs that overlapped in the previous frame; Contacts compares against this set so
    /// OnCollisionEnter fires only on the first frame of a contact.
    /// </summary>
    static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

    static Engine()
    {
        // A fixed 800 by 600 screen and a fixed step of 1/60 s make the 120 frames after each
        // action two seconds of game time.
        Screen.width = 800;
        Screen.height = 600;
        Time.deltaTime = 1 / 60f;
    }

    public static void Main() => Run(Console.In);

    public static void Run(TextReader input)
    {
        // Reset so an earlier Quit in the same process doesn't stop a later Run at once.
        Application.quit = false;
        Load("hauptmenu");
        // The loop starts on an empty line, so the first screen is the menu after 120 idle frames.
        // It ends when ReadLine gives null or once a script has quit.
        for (var line = ""; line != null && !Application.quit; line = input.ReadLine())
            Console.Write(Act(line));
    }

    // One action (click X Y, press TEXT, type TEXT or an empty line), then 120 frames; returns the screen.
    public static string Act(string line)
    {
        // At most two parts, so the argument keeps its spaces: "press New Game" gives "press" and
        // "New Game".
        var words = line.Split(' ', 2);
        var argument = words.Length > 1 ? words[1] : "";
        var click = false;
        var typed = "";
        if (words[0] == "click")
        {
            var xy = argument.Split(' ');
            Input.mousePosition = new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0);
            click = true;
        }
        else if (words[0] == "press")
        {
            // Searches what OnGUI recorded in the last frame for the first button or toggle with
            // exactly this text; if none matches, kind stays null.
            var (kind, _, r) = GUI.shown.FirstOrDefault(s => (s.kind == "button" || s.kind.StartsWith("toggle")) && s.text == argument);
            // The click lands on the rect's centre, turned from GUI coordinates (top left) to
            // mouse ones (bottom left): a rect at y 100 and 50 high gives mouse y 600 - 100 - 25 =
            // 475.
            if (kind == null) Console.WriteLine("nothing to press: " + argument);
            else Input.mousePosition = new Vector3(r.x + r.width / 2, Screen.height - r.y - r.height / 2, 0);
            click = kind != null;
        }
        else if (words[0] == "type")
        {
            // The two characters \b become a backspace, which GUI.TextField reads as deleting the
            // last character.
            typed = argument.Replace("\\b", "\b");
        }
        // The click and the typed text are given only in the first frame, so each action counts as
        // a single press.
        for (var frame = 0; frame < 120 && !Application.quit; frame++)
        {
            Input.mouseDown = click && frame == 0;
            Input.inputString = frame == 0 ? typed : "";
            Frame();
        }
        return Application.quit ? "" : Show();
    }

    static string Show()
    {
        var screen = new StringBuilder();
        // Rects starting at or past the right edge are left out. Rich-text tags are stripped, so
        // "<b>Go</b>" prints "Go".
        foreach (var (kind, text, r) in GUI.shown)
            if (r.x < Screen.width) screen.AppendLine(kind + ": " + Regex.Replace(text ?? "", "<[^>]*>", ""));
        foreach (var g in GameObject.live)
            if (g.renderer is { enabled: true }) screen.AppendLine($"{g.name} {g.transform.position} {g.transform.eulerAngles}");
        // The trailing blank line separates one printed screen from the next.
        return screen.AppendLine().ToString();
    }

    static void Frame()
    {
        // The list is taken once at the start of the frame, so objects made or destroyed during
        // these calls don't change it. Start, Update, contacts and OnGUI then run in that order.
        var scripts = GameObject.live.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        foreach (var script in scripts)
            if (started.Add(script)) Call(script, "Start");
        foreach (var script in scripts) Call(script, "Update");
        Contacts();
        // Cleared just before OnGUI, so afterwards it holds only this frame's GUI, which Show
        // prints and the next press searches.
        GUI.shown.Clear();
        foreach (var script in scripts) Call(script, "OnGUI");
        // The scene is built after the whole frame, so this frame's screen still shows the old
        // scene's GUI.
        if (Application.levelToLoad != null) Load(Application.levelToLoad);
    }

    /// <summary>
    /// Only a public method with that name is found; a script without one is skipped.
    /// </summary>
    static void Call(MonoBehaviour script, string method, params object[] arguments) =>
        script.GetType().GetMethod(method)?.Invoke(script, arguments);

    // OnCollisionEnter on both sides when two boxes begin to overlap and at least one of them has a Rigidbody.
    static void Contacts()
    {
        var bodies = GameObject.live.Where(g => g.GetComponent(typeof(BoxCollider)) != null).ToList();
        var now = new HashSet<(GameObject, GameObject)>();
        for (var i = 0; i < bodies.Count; i++)
            for (var j = i + 1; j < bodies.Count; j++)
            {
                GameObject a = bodies[i], b = bodies[j];
                // && binds tighter than ||: a pair is skipped when neither object has a Rigidbody,
                // or when the boxes don't overlap.
                if (a.GetComponent(typeof(Rigidbody)) == null && b.GetComponent(typeof(Rigidbody)) == null || !Overlap(a, b)) continue;
                now.Add((a, b));
                // A pair that already touched last frame stays in the new set but fires no second
                // event.
                if (touching.Contains((a, b))) continue;
                // The component list is copied, so a handler can add or remove components without
                // breaking the loop.
                foreach (var (self, other) in new[] { (a, b), (b, a) })
                    foreach (var script in self.components.OfType<MonoBehaviour>().ToList()) Call(script, "OnCollisionEnter", new Collision { gameObject = other });
            }
        // Pairs that came apart drop out, so touching again later fires again.
        touching = now;
    }

    static bool Overlap(GameObject a, GameObject b)
    {
        // The boxes overlap only if their centres are less than half their summed sizes apart on
        // every axis. For the 12-wide board and a 0.3-wide knife, the x centres must be within
        // 6.15; faces that exactly touch don't count.
        Vector3 sizeA = ((BoxCollider)a.GetComponent(typeof(BoxCollider))).size, sizeB = ((BoxCollider)b.GetComponent(typeof(BoxCollider))).size;
        for (var axis = 0; axis < 3; axis++)
            if (Math.Abs(a.transform.position[axis] - b.transform.position[axis]) >= (sizeA[axis] + sizeB[axis]) / 2) return false;
        return true;
    }

    // Replaces all objects with the named scene; static fields stay.
    static void Load(string level)
    {
        // Cleared first so the next frame doesn't load the scene again.
        Application.levelToLoad = null;
        GameObject.live.Clear();
        started.Clear();
        touching.Clear();
        if (level == "game")
        {
            var cam = Make("Main Camera", new Vector3(0, 17, 0), new Camera()).transform;
            Make("gui", default, new gui { messer_tex = new Texture { name = "messer_tex" }, applaus = Clip("applaus") }, new AudioSource());
            var board = Make("zielscheibe", default, new Renderer(), new BoxCollider { size = new Vector3(12, 2, 12) },
                new rotate(), new collision { tschung = Clip("tschung"), cam = cam }, new AudioSource());
            // Parented to the board, so the board's Rotate about y carries the girl round with it.
            Make("girl", new Vector3(1.5f, 2.5f, 0), new Renderer(), new BoxCollider { size = new Vector3(1, 3, 1) },
                new rose_collision { ahh = Clip("ahh") }, new AudioSource()).transform.parent = board.transform;
            Make("blut", default, new Renderer { enabled = false });
            Knife("messer1", new Vector3(-0.8080147f, 14.26954f, 0.5051695f), 270, true, cam);
            Knife("def_messer1", new Vector3(20, 14, 0), 270, false, cam);
            Knife("messer2", new Vector3(20, 14, 4), 90, false, cam);
            Knife("def_messer2", new Vector3(20, 14, -4), 90, false, cam);
        }
        else
        {
            Make("Main Camera", new Vector3(0, 10, 0), new Camera());
            Make("menu", default, new menu_gui());
            Make("messer1", new Vector3(-2, 0, 0), new Renderer { enabled = false }, new BoxCollider { size = new Vector3(1, 1, 1) }, new messer_rotate());
            Make("messer2", new Vector3(2, 0, 0), new Renderer { enabled = false }, new BoxCollider { size = new Vector3(1, 1, 1) }, new messer_rotate());
            Make("messer1_box", new Vector3(-2, 0, 0), new Renderer { enabled = false });
            Make("messer2_box", new Vector3(2, 0, 0), new Renderer { enabled = false });
        }
    }

    /// <summary>
    /// Each knife is a 0.3 by 2 by 0.3 box with a Rigidbody, so it takes part in Contacts; its turn
    /// is set after Make, about y only.
    /// </summary>
    static void Knife(string name, Vector3 position, float turn, bool aktiv, Transform cam) =>
        Make(name, position, new Renderer(), new BoxCollider { size = new Vector3(0.3f, 2, 0.3f) }, new Rigidbody(),
            new messer_new { aktiv = aktiv, cam = cam, luft = Clip("luft") }, new AudioSource()).transform.eulerAngles = new Vector3(0, turn, 0);

    static AudioClip Clip(string name) => new AudioClip { name = name };

    // Like the engine's serializer, gives each GUIStyle field a plain style.
    static GameObject Make(string name, Vector3 position, params Component[] components)
    {
        var g = new GameObject(name);
        g.transform.position = position;
        foreach (var component in components)
        {
            // GetFields lists only public fields, so a private GUIStyle field stays unset.
            foreach (var field in component.GetType().GetFields())
                if (field.FieldType == typeof(GUIStyle) && field.GetValue(component) == null) field.SetValue(component, new GUIStyle());
            g.AddComponent(component);
        }
        return g;
    }
}
