/*
 * Drives the engine from text commands. Start resets it with a save folder, registers the scenes,
 * starts loading Logo and runs one frame; Run then parses each line and dispatches it. Key, click,
 * touch and lift are each followed by one engine frame, wait and move advance frames themselves,
 * and look only prints. The element touched through PointerActions is kept in a field so that a
 * later lift can call its up action.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The host: starts the engine at Logo and runs the typed commands.</summary>
public class Host
{
    PointerActions pressed;

    public void Start(string saveFolder)
    {
        Engine.Reset(saveFolder);
        Application.platform = RuntimePlatform.Android;
        Scenes.Register();
        SceneManager.LoadSceneAsync("Logo");
        Engine.Frame();
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public void Wait(float seconds)
    {
        // Runs round(seconds / FrameTime) frames and stops early if the engine quits; with a frame
        // time of 0.02, wait 0.5 runs 25 frames.
        for (int i = 0; i < Math.Round(seconds / Engine.FrameTime) && !Engine.quit; i++) Engine.Frame();
    }

    /// <summary>Runs one command line; a comment starts with #.</summary>
    public void Run(string line)
    {
        // Text after the first # is dropped, and repeated spaces give no empty words, so
        // multi-word paths are later rejoined with single spaces.
        string[] w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        try
        {
            switch (w[0])
            {
                // Wait, look, move and unknown commands return at once; the others break out of
                // the switch to get the one frame below.
                case "wait": Wait(F(w[1])); return;
                case "look": Look(w.Length > 1 ? string.Join(" ", w.Skip(1)) : null); return;
                case "move": Move(new Vector2(F(w[1]), F(w[2])), F(w[3])); return;
                case "key": Key(w[1], w[2] == "down"); break;
                case "click": Click(string.Join(" ", w.Skip(1))); break;
                case "touch": Touch(w.Skip(1).ToArray()); break;
                case "lift": Lift(); break;
                default: Engine.Print("unknown command " + w[0]); return;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentOutOfRangeException)
        {
            // A missing argument or a number that does not parse lands here, and no frame is run.
            Engine.Print("bad command: " + line);
            return;
        }
        Engine.Frame();
    }

    static void Key(string key, bool down)
    {
        // Any name other than left or right maps to Space, and any state word other than down
        // releases the key.
        KeyCode code = key == "left" ? KeyCode.LeftArrow : key == "right" ? KeyCode.RightArrow : KeyCode.Space;
        Input.SetKey(code, down);
    }

    static GameObject Active(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null) Engine.Print(path + " not found");
        else if (!go.activeInHierarchy) Engine.Print(path + " is inactive");
        else return go;
        return null;
    }

    static void Click(string path)
    {
        // An object without a Button is skipped silently; only a missing or inactive object is
        // reported, by Active.
        Button button = Active(path)?.GetComponent<Button>();
        if (button == null) return;
        if (!button.interactable) Engine.Print(path + " is locked");
        else Invoke(button.onClick.Invoke);
    }

    /// <summary>
    /// Exceptions from game code are printed here instead of escaping Run, whose own catch handles
    /// only parsing errors.
    /// </summary>
    static void Invoke(Action action)
    {
        try { action(); }
        catch (Exception e) { Engine.PrintError(e); }
    }

    /// <summary>touch X Y | touch PATH | touch PATH X Y</summary>
    void Touch(string[] args)
    {
        // A leading number means screen coordinates, as in touch 100 200; otherwise only the first
        // word is the path, so it cannot contain spaces.
        if (float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
        {
            Input.TouchDown(new Vector2(x, F(args[1])));
            return;
        }
        GameObject go = Active(args[0]);
        if (go == null) return;
        PointerActions actions = go.GetComponent<PointerActions>();
        if (actions != null)
        {
            Input.TouchDown(args.Length > 2 ? new Vector2(F(args[1]), F(args[2])) : new Vector2());
            pressed = actions;
            Invoke(() => actions.down());
        }
        else
        {
            Input.TouchDown(Camera.main.WorldToScreenPoint(go.transform.position));
        }
    }

    void Move(Vector2 to, float seconds)
    {
        Vector2 from = Input.mousePosition;
        // At least one frame, and i starts at 1 so the last step lands exactly on the target:
        // three frames move a third, two thirds, then the whole way.
        int frames = Math.Max(1, (int)Math.Round(seconds / Engine.FrameTime));
        for (int i = 1; i <= frames; i++)
        {
            Input.TouchMove(from + (to - from) * ((float)i / frames));
            Engine.Frame();
        }
    }

    void Lift()
    {
        Input.TouchUp();
        PointerActions actions = pressed;
        // Cleared before the call so a repeated lift cannot run up twice; an element destroyed
        // since the touch is skipped.
        pressed = null;
        if (actions != null && !Engine.IsDestroyed(actions)) Invoke(() => actions.up());
    }

    /// <summary>The scene, then a line per active object; or one object's components.</summary>
    static void Look(string path)
    {
        if (path == null)
        {
            Engine.Print(SceneManager.GetActiveScene().name);
            foreach (GameObject go in Engine.AllObjects()) Engine.Print(Describe(go));
            return;
        }
        GameObject target = GameObject.Find(path);
        if (target == null)
        {
            Engine.Print(path + " not found");
            return;
        }
        foreach (Component c in target.GetComponents<Component>())
        {
            Type t = c.GetType();
            // Public instance fields, then public properties without index parameters, leaving out
            // those declared on Component or UnityEngine.Object.
            var members = t.GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => (f.Name, f.GetValue(c)))
                .Concat(t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.GetIndexParameters().Length == 0 && p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object))
                    .Select(p => (p.Name, p.GetValue(c))));
            Engine.Print(t.Name + ": " + string.Join(", ", members.Select(m => m.Name + " " + Show(m.Item2))));
        }
    }

    /// <summary>
    /// The string case must come before IEnumerable, since a string is itself enumerable and would
    /// print as a list of characters.
    /// </summary>
    static string Show(object value) => value switch
    {
        null => "null",
        string s => s,
        UnityEngine.Object o => o.name,
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Show)) + "]",
        _ => value.ToString(),
    };

    static string Describe(GameObject go)
    {
        string path = go.name;
        // Walks up the parents, so a Start button under Buttons under Canvas gives
        // Canvas/Buttons/Start.
        for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        string line = path;
        if (!path.Split('/').Contains("Canvas")) line += " " + go.transform.position;
        Text text = go.GetComponent<Text>();
        if (text != null) line += " \"" + text.text + "\" verts " + text.vertexCount;
        Button button = go.GetComponent<Button>();
        if (button != null && !button.interactable) line += " locked";
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        // 0.## gives at most two decimals and no trailing zeros: 0.5 prints 0.5, 1 prints 1, 0.333
        // prints 0.33.
        if (group != null) line += " alpha " + group.alpha.ToString("0.##", CultureInfo.InvariantCulture);
        Image image = go.GetComponent<Image>();
        if (image != null && image.material != null) line += " _Progress " + image.material.GetFloat("_Progress").ToString("0.##", CultureInfo.InvariantCulture);
        return line;
    }
}
