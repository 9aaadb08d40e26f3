using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test boots the example's player afresh with its own prefs file and reads what it prints.
public abstract class GameTest : IDisposable
{
    private readonly StringWriter output = new StringWriter();
    protected readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected GameTest()
    {
        // The game keeps its rules and graphics flags in statics; a new process would start them anew.
        typeof(Ingamelogic).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(GfxSettings).GetField("quality", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, eQuality.Low);
        GfxSettings.UsePreset(eGfxPreset.Android);
        UnityEngine.Random.seed = 7;
        Host.Output = output;
        Game.Boot(PrefsPath);
    }

    public void Dispose()
    {
        Host.Output = Console.Out;
        File.Delete(PrefsPath);
    }

    protected string Output { get { return output.ToString(); } }
    protected void ClearOutput() { output.GetStringBuilder().Clear(); }
    protected static int Count(string text, string part) { return text.Split(part).Length - 1; }

    protected static void Run(params string[] commands)
    {
        foreach (string c in commands) Game.Execute(c);
    }

    protected static GameObject Obj(string path) { return Game.Find(path); }
    protected static T Get<T>(string path) where T : class { return Game.Find(path).GetComponent<T>(); }
    protected static Ingamelogic Logic { get { return Ingamelogic.Instance; } }
    protected static T Field<T>(object target, string name)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (f != null) return (T)f.GetValue(target);
        }
        throw new MissingFieldException(name);
    }

    // A run from the Loading screen, past the intro camera.
    protected static void StartRun()
    {
        Run("load Loading", "wait 3.5");
    }

    // Moves the team so that Santa's trigger (5 behind the team's origin) lies on the point.
    protected static void PutSantaAt(Vector3 point)
    {
        Transform team = Obj("Szarvasok").transform;
        team.rotation = Quaternion.identity;
        team.position = new Vector3(point.x, 0.1f, point.z + 5);
        Game.Wait(0.2f);
    }

    protected static Vector3 LitChimney()
    {
        return Field<GameObject>(Logic, "activeChimney").transform.position;
    }

    protected static bool Hidden(string path)
    {
        Transform t = Obj(path).transform;
        Vector3 p = Obj("GUI Camera").transform.InverseTransformPoint(t.position);
        return Math.Abs(p.x) > 512 || Math.Abs(p.y) > 384;
    }
}
