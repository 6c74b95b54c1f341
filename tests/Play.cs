/*
 * Runs the game headless for a test: each Play gets its own save folder, routes the engine's
 * output into a private writer and feeds text commands to a Host one line at a time. Tests chain
 * Run, Do, Load and Cast, then read the captured output through Lines, Last and Count.
 * Engine.output is a static field that each Play reassigns, so tests must not run in parallel.
 * Disposing a Play fails the test if any captured line reports an error.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One run of the start: a fresh engine and save folder, commands as the player types them.</summary>
public sealed class Play : IDisposable
{
    /// <summary>
    /// A touch, two moves and a lift, drawing a V-shaped stroke.
    /// </summary>
    public const string V = "touch GameManagement/Canvas/GestureReactArea 600 700\nmove 800 300 0.3\nmove 1000 700 0.3\nlift";
    /// <summary>
    /// Eight short moves that end back at the touch point, closing the loop.
    /// </summary>
    public const string O = "touch GameManagement/Canvas/GestureReactArea 800 700\nmove 1000 600 0.1\nmove 1050 450 0.1\n" +
        "move 1000 300 0.1\nmove 800 200 0.1\nmove 600 300 0.1\nmove 550 450 0.1\nmove 600 600 0.1\nmove 800 700 0.1\nlift";
    /// <summary>
    /// A single straight move, which should match no template.
    /// </summary>
    public const string Line = "touch GameManagement/Canvas/GestureReactArea 400 400\nmove 1200 500 0.5\nlift";

    readonly StringWriter output = new StringWriter();
    public readonly string Folder;

    public Play(string folder = null, bool boot = true)
    {
        // Passing an existing folder starts on that save instead of a fresh temporary one.
        Folder = folder ?? Directory.CreateTempSubdirectory("wizard").FullName;
        // Set before Start so that startup output is captured too.
        Engine.output = output;
        host.Start(Folder);
        if (boot) Run("wait 2.2");
    }

    readonly Host host = new Host();

    public Play Run(string commands)
    {
        // A trailing newline would send an empty command.
        foreach (string line in commands.Split('\n')) host.Run(line);
        return this;
    }

    /// <summary>
    /// Rebuilds from the whole output on every read, dropping blank lines and trimming so that
    /// carriage returns do not break comparisons.
    /// </summary>
    public string[] Lines => output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()).ToArray();
    /// <summary>
    /// Throws if no scene line has been written yet.
    /// </summary>
    public string Last => Lines.Last(l => l.StartsWith("scene "));
    public int Count(string line) => Lines.Count(l => l == line);

    public static GameObject Go(string path) => GameObject.Find(path);
    public static T Get<T>(string path) => Go(path).GetComponent<T>();
    public static Vector3 Pos(string path) => Go(path).transform.position;
    public static void Put(string path, float x, float y) => Go(path).transform.position = new Vector3(x, y);
    /// <summary>
    /// Matches by name across all objects, unlike Go, which needs the full path.
    /// </summary>
    public static bool Shown(string name) => Engine.AllObjects().Any(o => o.name == name);
    public static GlobalValues Global => Get<GlobalValues>("GlobalValues");
    public static LevelController Level => Get<LevelController>("GameManagement/Controllers/LevelController");

    /// <summary>Loads a scene the way the game's menus do.</summary>
    public Play Load(string scene) => Do(() => Get<LoadSceneController>("LoadSceneController").LoadScene(scene)).Run("wait 2");

    public Play Do(Action action)
    {
        action();
        return this;
    }

    /// <summary>
    /// Touching and lifting on the target selects it, then the gesture is drawn and one second
    /// passes for its effect.
    /// </summary>
    public Play Cast(string target, string gesture) => Run($"touch {target}\nlift\n{gesture}\nwait 1");

    /// <summary>
    /// Runs at the end of each using block, so an error printed anywhere in the test fails it here.
    /// </summary>
    public void Dispose() => Assert.DoesNotContain(Lines, l => l.StartsWith("error") || l.StartsWith("bad") || l.Contains("not found"));
}
