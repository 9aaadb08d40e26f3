// The engine's part for a player at a console: starts the game as the Android player on a 1024x768
// screen from level 0, reads one command a line from standard input and prints what it shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Boots the player and turns each input line into simulated input, engine steps or a printed
/// report. Every step it takes is one FrameTime long.
/// </summary>
public static class Game
{
    /// <summary>
    /// One step is a thirtieth of a second. Wait converts seconds into a count of these steps.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    // A fresh player: the game's scenes and prefabs registered, level 0 loaded, prefs kept in prefsPath.
    public static void Boot(string prefsPath)
    {
        // The host is reset first, so the platform, screen, prefs path and layer names below are
        // set on a fresh host.
        Host.Reset();
        Application.platform = RuntimePlatform.Android;
        Application.QuitRequested = false;
        Screen.SetResolution(1024, 768, true);
        PlayerPrefs.FilePath = prefsPath;
        // These give names to the two layer numbers that Scenes assigns. They are defined before
        // any scene is built.
        LayerMask.Define("Car", Scenes.CarLayer);
        LayerMask.Define("Palya", Scenes.GroundLayer);
        // Scenes and prefabs are registered before LoadLevel(0), which loads by number from what
        // was registered.
        Scenes.Register();
        Application.LoadLevel(0);
        // One step runs after the level loads, before the first command is read.
        Host.Step(FrameTime);
    }

    public static void Wait(float seconds)
    {
        // The step count is rounded. For example, 0.5 s gives 15 steps and 0.01 s gives round(0.3)
        // = 0 steps. A negative time gives no steps. Math.Round sends a .5 midpoint to the even
        // number, so 0.05 s (1.5) gives 2 steps.
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Host.Step(FrameTime);
    }

    // An active object by name; "a/b" is a b below an a, and "#n" picks the n-th such object.
    public static GameObject Find(string path)
    {
        // A '#' at index 0 is not read as a selector, so "#3" is matched as a plain name. An empty
        // or non-numeric count throws FormatException, which Execute reports.
        int nth = 1, hash = path.LastIndexOf('#');
        if (hash > 0) { nth = int.Parse(path.Substring(hash + 1)); path = path.Substring(0, hash); }
        string[] names = path.Split('/');
        foreach (GameObject go in Host.Objects)
        {
            // Only the object's own active flag is checked, not its ancestors'. The last path
            // segment must equal the object's name.
            if (!go.active || go.name != names[names.Length - 1]) continue;
            int want = names.Length - 2;
            // Ancestors are matched from the nearest one outward against the remaining segments,
            // right to left. Ancestors that don't match are skipped, so "a/b" also finds a b that
            // sits several levels below an a.
            for (Transform t = go.transform.parent; t != null && want >= 0; t = t.parent)
                if (t.name == names[want]) want--;
            // Matches are counted in Host.Objects order. A count of 0 or less never reaches zero
            // here, so the search returns null.
            if (want < 0 && --nth == 0) return go;
        }
        return null;
    }

    private static void Pointer(string name, params POINTER_INFO.INPUT_EVENT[] events)
    {
        GameObject go = Find(name);
        AutoSpriteControlBase control = go == null ? null : go.GetComponent<AutoSpriteControlBase>();
        if (control == null) { Host.Print("no control " + name); return; }
        // Only the event kind is filled in. Every event goes to the control in the given order
        // within the same step.
        foreach (POINTER_INFO.INPUT_EVENT evt in events) control.OnInput(new POINTER_INFO { evt = evt });
        Host.Step(FrameTime);
    }

    /// <summary>
    /// The key name is matched ignoring case. An unknown name throws ArgumentException, which
    /// Execute reports.
    /// </summary>
    private static void Key(string name, bool press, bool release)
    {
        KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
        // The press and the release each get their own step, so they never fall in the same frame.
        if (press) { Input.PressKey(key); Host.Step(FrameTime); }
        if (release) { Input.ReleaseKey(key); Host.Step(FrameTime); }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse on any system locale. "0,5" throws FormatException.
    /// </summary>
    private static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // Runs one command; false once the game has quit.
    public static bool Execute(string line)
    {
        // Only spaces separate words. Empty entries are dropped, so repeated spaces do no harm.
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        // Everything after the command word, with its inner spaces kept, so paths like "Main
        // Camera" work.
        string rest = line.Trim().Substring(w[0].Length).Trim();
        try
        {
            switch (w[0])
            {
                // A missing argument throws IndexOutOfRangeException, which the catch below
                // reports as a bad command.
                case "wait": Wait(F(w[1])); break;
                case "key": Key(w[1], true, true); break;
                case "hold": Key(w[1], true, false); break;
                case "release":
                    // Any word that parses as a KeyCode is released as a key. Only other text is
                    // treated as an object path.
                    if (Enum.TryParse(w[1], true, out KeyCode _)) Key(w[1], false, true);
                    else Pointer(rest, POINTER_INFO.INPUT_EVENT.RELEASE);
                    break;
                // Press and tap reach the control in the same step.
                case "tap": Pointer(rest, POINTER_INFO.INPUT_EVENT.PRESS, POINTER_INFO.INPUT_EVENT.TAP); break;
                case "press": Pointer(rest, POINTER_INFO.INPUT_EVENT.PRESS); break;
                // Here the target comes from its path, with no raycast. Down happens in one step,
                // then up and up-as-button in the next.
                case "click":
                    GameObject target = Find(rest);
                    if (target == null) { Host.Print("no object " + rest); break; }
                    Input.SetMouseButton(0, true);
                    Host.QueueMouseEvent(target, "OnMouseDown");
                    Host.Step(FrameTime);
                    Input.SetMouseButton(0, false);
                    Host.QueueMouseEvent(target, "OnMouseUp");
                    Host.QueueMouseEvent(target, "OnMouseUpAsButton");
                    Host.Step(FrameTime);
                    break;
                case "touch":
                    // A touch also acts as the mouse on what the main camera sees under it.
                    Vector2 at = new Vector2(F(w[1]), F(w[2]));
                    RaycastHit hit;
                    // The object under the point is found only if a main camera exists and its ray
                    // hits a collider. The touch itself is set either way.
                    GameObject touched = Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(at), out hit) ? hit.collider.gameObject : null;
                    Input.SetTouch(at, TouchPhase.Began);
                    Input.SetMouseButton(0, true);
                    if (touched != null) Host.QueueMouseEvent(touched, "OnMouseDown");
                    Host.Step(FrameTime);
                    Input.SetTouch(at, TouchPhase.Ended);
                    Input.SetMouseButton(0, false);
                    if (touched != null) { Host.QueueMouseEvent(touched, "OnMouseUp"); Host.QueueMouseEvent(touched, "OnMouseUpAsButton"); }
                    Host.Step(FrameTime);
                    break;
                case "type": Input.TypeText(rest); Host.Step(FrameTime); break;
                case "tilt": Input.SetAcceleration(new Vector3(F(w[1]), F(w[2]), F(w[3]))); Host.Step(FrameTime); break;
                case "load": Application.LoadLevel(rest); Host.Step(FrameTime); break;
                // The object path is the single word w[1]. The menu item is the rest of the line
                // and may contain spaces.
                case "menu": ContextMenu(w[1], rest.Substring(w[1].Length).Trim()); Host.Step(FrameTime); break;
                case "look": Look(); break;
                case "quit": Application.Quit(); break;
                default: Host.Print("unknown command " + w[0]); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Host.Print("bad command: " + line.Trim());
        }
        // This check runs after the catch, so a bad command still returns true unless a quit was
        // requested.
        if (Application.QuitRequested) PlayerPrefs.Save();
        return !Application.QuitRequested;
    }

    // The editor's context menu: runs the [ContextMenu(item)] method of the object's scripts.
    private static void ContextMenu(string name, string item)
    {
        GameObject go = Find(name);
        if (go == null) { Host.Print("no object " + name); return; }
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                foreach (UnityEngine.ContextMenu attr in m.GetCustomAttributes(typeof(UnityEngine.ContextMenu), true))
                    if (attr.menuItem == item) m.Invoke(mb, null);
    }

    // Off the screen of the orthographic camera the object is laid out under.
    private static bool OffScreen(Transform t)
    {
        // The walk starts at the object itself, and the first orthographic camera above it
        // decides. Perspective cameras are skipped. With no orthographic camera the object counts
        // as on screen.
        for (Transform p = t; p != null; p = p.parent)
        {
            Camera cam = p.GetComponent<Camera>();
            if (cam == null || !cam.orthographic) continue;
            Vector3 local = cam.transform.InverseTransformPoint(t.position);
            // The bounds are half sizes in the camera's space. At orthographicSize 384 and a 4:3
            // aspect the visible box is ±512 by ±384, so a point at local x -10000 is off screen.
            return Math.Abs(local.x) > cam.orthographicSize * cam.aspect || Math.Abs(local.y) > cam.orthographicSize;
        }
        return false;
    }

    /// <summary>
    /// The number of ancestors: 0 for a root, 1 for its child.
    /// </summary>
    private static int Depth(Transform t) { int d = 0; for (; t.parent != null; t = t.parent) d++; return d; }

    /// <summary>
    /// Prints the loaded scenes first. Then, per active object, it prints one line per label, bar,
    /// sprite, body, emitting emitter and gift counter. The lists of enabled cameras and hidden HUD
    /// parts come last.
    /// </summary>
    public static void Look()
    {
        Host.Print("scenes: " + string.Join(", ", Host.LoadedScenes));
        List<string> cameras = new List<string>(), hidden = new List<string>();
        foreach (GameObject go in Host.Objects)
        {
            if (!go.active) continue;
            Camera cam = go.GetComponent<Camera>();
            if (cam != null && cam.enabled) cameras.Add(go.name);
            foreach (SpriteText label in go.GetComponents<SpriteText>())
                Host.Print("label " + go.name + ": " + label.Text + (OffScreen(go.transform) ? " (hidden)" : ""));
            foreach (UIProgressBar bar in go.GetComponents<UIProgressBar>())
                Host.Print("bar " + go.name + ": " + bar.Value.ToString("0.00", CultureInfo.InvariantCulture) + (OffScreen(go.transform) ? " (hidden)" : ""));
            foreach (PackedSprite sprite in go.GetComponents<PackedSprite>())
                Host.Print("sprite " + go.name + ": state " + sprite.CurrentState);
            foreach (Rigidbody body in go.GetComponents<Rigidbody>())
                Host.Print("body " + go.name + ": position " + go.transform.position + " speed " + body.velocity.magnitude.ToString("0.0", CultureInfo.InvariantCulture));
            foreach (ParticleEmitter emitter in go.GetComponents<ParticleEmitter>())
                if (emitter.emit && emitter.enabled) Host.Print("particles " + go.name + ": position " + go.transform.position);
            foreach (GiftCounter counter in go.GetComponents<GiftCounter>())
                Host.Print("gift counter: " + string.Join(", ", Array.ConvertAll(Array.FindAll(counter.aPlane_Gifts, g => g.renderer.enabled), g => g.name)));
            // The HUD's parts: the screen root and the pieces directly on it.
            if (Depth(go.transform) <= 2 && go.transform.parent != null && OffScreen(go.transform)) hidden.Add(go.name);
        }
        Host.Print("cameras: " + string.Join(", ", cameras));
        Host.Print("hidden: " + string.Join(", ", hidden));
    }
}

public static class Program
{
    public static void Main()
    {
        // GAME_PREFS chooses the prefs file. When it is unset or empty, playerprefs.txt in the
        // working directory is used.
        string prefs = Environment.GetEnvironmentVariable("GAME_PREFS");
        if (string.IsNullOrEmpty(prefs)) prefs = Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.txt");
        Game.Boot(prefs);
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!Game.Execute(line)) return;
        // Reached at end of input. Prefs are saved here too.
        PlayerPrefs.Save();
    }
}
