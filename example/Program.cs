// The host's part, done by the Unity player and editor for the real game: loads the first scene,
// steps frames (60 a second) and passes the player's input, one command a line from standard input.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each command's first word picks an action. The second word is also looked up as an object name
/// for every command.
/// </summary>
public static class Host
{
    const float FrameTime = 1f / 60f;
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// The scene name last printed by Step; it starts null, so the first frame that has objects
    /// prints its scene.
    /// </summary>
    static string sceneName;

    /// <summary>
    /// Each input line is echoed with a leading "&gt; " before it runs, so every result follows its
    /// command. The loop ends when ReadLine returns null at the end of input.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Run(line);
        }
    }

    // Loads the intro scene; its LoadNextScene brings the game scene.
    public static void Start()
    {
        // Register puts both builders into SceneManager.scenesInBuild under the same names passed
        // to LoadScene, so it has to come first.
        Scenes.Register();
        SceneManager.LoadScene(Scenes.Intro);
        Step(3);
    }

    /// <summary>
    /// After each frame, the name of the first object in Engine.AllObjects is taken as the scene
    /// name. Both builders in Scenes create their root, named after the scene, before anything
    /// else.
    /// </summary>
    public static void Step(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Step(FrameTime);
            var current = Engine.AllObjects.FirstOrDefault()?.name;
            // With no objects at all, current is null, which also counts as a change and prints a
            // bare "scene ".
            if (current != sceneName) Console.WriteLine("scene " + (sceneName = current));
        }
    }

    /// <summary>
    /// When several objects share a name, OrderByDescending on a bool puts the active ones first.
    /// The result is null when no object has that name.
    /// </summary>
    public static GameObject Find(string name) =>
        Engine.AllObjects.Where(g => g.name == name).OrderByDescending(g => g.activeInHierarchy).FirstOrDefault();

    public static void Run(string line)
    {
        // Empty entries are dropped, so repeated spaces don't shift the words, and a blank line
        // does nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        var arg = words.Length > 1 ? words[1] : "";
        var go = Find(arg);
        switch (words[0])
        {
            // If this guard fails, the unguarded "click" case below catches the command. A button
            // that exists but is not interactable returns without stepping a frame.
            case "click" when go != null && go.activeInHierarchy && go.GetComponent<Button>() != null:
                var button = go.GetComponent<Button>();
                if (!button.interactable)
                {
                    Console.WriteLine(arg + " is not interactable, nothing happens");
                    return;
                }
                button.onClick.Invoke();
                break;
            case "click":
                Console.WriteLine("no active button " + arg);
                return;
            // The when guard covers all three words. Key names parse without regard to case, so
            // "space" and "Space" both give KeyCode.Space.
            case "hold" or "release" or "press" when Enum.TryParse(arg, true, out KeyCode key):
                if (words[0] == "hold") Input.Hold(key);
                else if (words[0] == "release") Input.Release(key);
                else Input.Press(key);
                break;
            case "wait" when float.TryParse(arg, NumberStyles.Float, Inv, out var seconds):
                // Seconds are turned into whole frames: "wait 1" steps 60 frames and "wait 0.01"
                // steps Math.Round(0.6) = 1. A negative time gives a negative count, so Step runs
                // no frames.
                Step((int)Math.Round(seconds / FrameTime));
                return;
            case "show":
                Show();
                return;
            case "inspect" when go != null:
                Inspect(go);
                return;
            case "button" when go != null && words.Length == 3:
                // Takes the first component with a matching debug method; EditorButton runs a
                // second time below to get the method to invoke.
                var target = go.GetComponents<Component>().FirstOrDefault(c => EditorButton(c, words[2]) != null);
                if (target == null)
                {
                    Console.WriteLine(arg + " has no debug button " + words[2]);
                    return;
                }
                try
                {
                    EditorButton(target, words[2]).Invoke(target, null);
                }
                catch (TargetInvocationException e)
                {
                    // Reflection wraps an exception thrown inside the invoked method, so only the
                    // inner exception's message is printed.
                    Console.WriteLine(words[2] + " failed: " + e.InnerException.Message);
                }
                return;
            case "set" when go != null && words.Length == 4:
                Set(go, words[2], words[3]);
                return;
            default:
                // Picks a message by the first word, for example "wait abc" gives "usage: wait
                // SECONDS" and "inspect Nobody" gives "unknown name Nobody". "click" and "show"
                // never get here.
                Console.WriteLine(words[0] switch
                {
                    "hold" or "release" or "press" => "unknown key " + arg,
                    "wait" => "usage: wait SECONDS",
                    "inspect" or "button" or "set" when go == null => "unknown name " + arg,
                    "button" => "usage: button NAME METHOD",
                    "set" => "usage: set NAME FIELD VALUE",
                    _ => "unknown command: " + line
                });
                return;
        }
        // Only click and the key commands reach this point, so their effect shows after one more
        // frame; every other command has already returned.
        Step(1);
    }

    static MethodInfo EditorButton(Component c, string name)
    {
        // Only a parameterless instance method with exactly this name is found, public or not. It
        // counts only if marked DebugButton or ContextMenu; otherwise the result is null.
        var method = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        return method != null && (method.IsDefined(typeof(DebugButtonAttribute)) || method.IsDefined(typeof(ContextMenu))) ? method : null;
    }

    /// <summary>
    /// Public instance fields, plus non-public ones marked SerializeField.
    /// </summary>
    static FieldInfo[] InspectorFields(Component c) => c.GetType()
        .GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
        .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))).ToArray();

    static void Set(GameObject go, string name, string text)
    {
        // The first component that declares a field with that name receives the value.
        var c = go.GetComponents<Component>().FirstOrDefault(c => InspectorFields(c).Any(f => f.Name == name));
        if (c == null)
        {
            Console.WriteLine(go.name + " has no field " + name);
            return;
        }
        var field = InspectorFields(c).First(f => f.Name == name);
        try
        {
            // Enums parse by name without regard to case; other types go through
            // Convert.ChangeType with the invariant culture, so "set Hero speed 2.5" stores 2.5f
            // in FishingCharacterController2D.speed. A type Convert cannot build throws
            // InvalidCastException and gets the message below.
            field.SetValue(c, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, text, true) : Convert.ChangeType(text, field.FieldType, Inv));
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
        {
            Console.WriteLine("cannot set " + name + " to " + text);
        }
    }

    // What the player sees: each active object that shows something.
    static void Show()
    {
        var manager = TownWaterSwitcherManager.instance;
        var header = $"-- {Time.time.ToString("F2", Inv)} s";
        // State, peeking and the mixer volume appear in the header only once a
        // TownWaterSwitcherManager exists.
        if (manager != null)
        {
            Scenes.mixer.GetFloat("HatersVolume", out var haters);
            header += $", {manager.state}, peeking {F(manager.GetPeeking())}, mixer HatersVolume {F(haters)}";
        }
        Console.WriteLine(header);
        foreach (var go in Engine.AllObjects.Where(g => g.activeInHierarchy))
        {
            var parts = go.GetComponents<Component>().Select(Describe).Where(p => p != null).ToList();
            // An object is listed only if at least one of its components gives a description.
            if (parts.Count > 0) Console.WriteLine("  " + go.name + ": " + string.Join(", ", parts));
        }
    }

    /// <summary>
    /// For each component the first matching arm wins. Text and Image with nothing to show give
    /// null. A fish's SpriteRenderer matches no arm and gives null, because its OceanFish component
    /// already describes it.
    /// </summary>
    static string Describe(Component c) => c switch
    {
        Button b => b.interactable ? "button" : "button (not interactable)",
        Text t when t.text != "" => "\"" + t.text + "\"",
        TextMeshProUGUI t when t.text != "" => "says \"" + t.text + "\"",
        TextMesh t => $"\"{t.text}\" alpha {F(t.color.a)}",
        Image i when i.sprite != null => "image " + i.sprite.name,
        SpriteRenderer s when c.GetComponent<OceanFish>() == null => "sprite " + s.color,
        OceanFish f => "fish " + f.uiName,
        ParticleSystem p when p.isPlaying => "particles playing",
        AudioSource a => "volume " + F(a.volume) + (a.isPlaying ? " playing " + a.clip.name : ""),
        _ => null
    };

    /// <summary>
    /// Two decimals in the invariant culture: 0.5f prints as "0.50".
    /// </summary>
    static string F(float f) => f.ToString("F2", Inv);

    // One object as the editor's inspector shows it.
    static void Inspect(GameObject go)
    {
        Console.WriteLine($"{go.name}: position {go.transform.position}, scale {go.transform.localScale}, " + (go.activeInHierarchy ? "active" : "inactive"));
        // Transform is skipped because the header line already gives position and scale.
        foreach (var c in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", InspectorFields(c).Select(f => f.Name + " " + Value(f.GetValue(c)))));
        }
    }

    /// <summary>
    /// Unity objects print by name, and destroyed ones print "none" through Unity's == null.
    /// Strings are matched before IEnumerable so they aren't split into characters. An object that
    /// keeps the default ToString and has public fields is opened up, so characters prints as "[{id
    /// Hero, chattingPerson Hero}; ...]".
    /// </summary>
    static string Value(object v) => v switch
    {
        null => "none",
        UnityEngine.Object o => o == null ? "none" : o.name,
        float f => F(f),
        string s => "\"" + s + "\"",
        IEnumerable list => "[" + string.Join("; ", list.Cast<object>().Select(Value)) + "]",
        _ when v.ToString() == v.GetType().FullName && v.GetType().GetFields().Length > 0 =>
            "{" + string.Join(", ", v.GetType().GetFields().Select(f => f.Name + " " + Value(f.GetValue(v)))) + "}",
        _ => Convert.ToString(v, Inv)
    };
}
