/*
 * Runs the game from text commands. The constructor resets Host, points it at the given writer,
 * registers the scenes and loads "Menu". Run then splits each line on spaces, and Execute
 * dispatches on the first word. Commands step frames, drive UI controls and Input, move objects,
 * report contacts or print state. Objects are looked up by name through Find, and "call" and "get"
 * use reflection to reach methods, fields and properties of any access.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Unity's part, played on the stand-in engine: a fresh engine with the game's scenes, and the
/// commands a player or the editor would give it (README.md lists them).
/// </summary>
public class Runner
{
    readonly TextWriter output;

    public Runner(TextWriter output)
    {
        this.output = output;
        Host.Reset();
        Host.output = output;
        Scenes.Register();
        // Loading comes after the scenes are registered, so the first command already finds the
        // menu's objects.
        Host.LoadScene("Menu");
    }

    public bool Quit => Host.quit;

    /// <summary>Runs one command; a fault is printed as one line and the next command goes on.</summary>
    public void Run(string line)
    {
        // Dropping empty entries keeps repeated spaces from making empty words; a blank line gives
        // no words and is skipped.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        try
        {
            Execute(words);
        }
        catch (Exception e)
        {
            // Reflection wraps exceptions thrown by invoked methods and getters in
            // TargetInvocationException, so the inner exception carries the real message.
            output.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
        }
    }

    void Execute(string[] w)
    {
        switch (w[0])
        {
            case "frames":
                // The loop stops early once the game quits, so "frames 5" runs at most five
                // frames.
                for (int i = 0; i < int.Parse(w[1]) && !Host.quit; i++)
                    Host.Frame();
                break;
            case "press":
                Button button = Get<Button>(w[1]);
                Graphic graphic = button.GetComponent<Graphic>();
                // The press fires only when a click could land: the button must be interactable,
                // enabled and active in the hierarchy, and any Graphic on its object must take
                // raycasts. A button without a Graphic passes that last test.
                if (button.interactable && button.enabled && button.gameObject.activeInHierarchy && (!graphic || graphic.raycastTarget))
                    button.onClick.Invoke();
                break;
            case "slide":
                Get<Slider>(w[1]).value = Number(w[2]);
                break;
            case "toggle":
                Toggle toggle = Get<Toggle>(w[1]);
                toggle.isOn = !toggle.isOn;
                break;
            case "choose":
                Get<Dropdown>(w[1]).value = int.Parse(w[2]);
                break;
            case "call":
                Call(Find(w[1]), w[2], w.Length > 3 ? w[3] : null);
                break;
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(w[1]));
                break;
            case "axis":
                Input.SetAxis(w[1], Number(w[2]));
                break;
            case "hold":
                Input.HoldButton(w[1]);
                break;
            case "release":
                Input.ReleaseButton(w[1]);
                break;
            case "move":
                Transform t = Find(w[1]).transform;
                t.position = new Vector3(Number(w[2]), Number(w[3]), t.position.z);
                break;
            case "hit":
                Host.Contact(FirstCollider(w[1]), FirstCollider(w[2]), Number(w[3]));
                break;
            case "pause":
                Host.ApplicationPause();
                break;
            case "show":
                Show();
                break;
            case "prefs":
                foreach (string line in Host.PrefsLines())
                    output.WriteLine(line);
                break;
            case "get":
                object value = FindComponent(Find(w[1]), w[2]);
                // Each dotted part goes one level deeper, so "get Hangar HangarManager
                // updates.0.updateName" takes the first upgrade entry and prints Speed.
                foreach (string member in w[3].Split('.'))
                    value = Member(value, member);
                output.WriteLine(Format(value));
                break;
            default:
                output.WriteLine("unknown command: " + w[0]);
                break;
        }
    }

    /// <summary>
    /// Invariant culture parses "0.5" the same way on every locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static GameObject Find(string name) =>
        Host.SceneObjects().FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("no object named " + name);

    static T Get<T>(string name) where T : Component =>
        Find(name).GetComponent<T>() ?? throw new ArgumentException("no " + typeof(T).Name + " on " + name);

    static Collider2D FirstCollider(string name) =>
        Find(name).GetComponentsInChildren<Collider2D>().FirstOrDefault(c => c.enabled) ?? throw new ArgumentException("no active collider on " + name);

    static Component FindComponent(GameObject g, string typeName)
    {
        foreach (Component c in g.GetComponents<Component>())
            for (Type t = c.GetType(); t != null; t = t.BaseType)
                if (t.Name == typeName)
                    return c;
        throw new ArgumentException("no " + typeName + " on " + g.name);
    }

    /// <summary>A method of any access on the object's components, with its argument parsed to the parameter's type.</summary>
    void Call(GameObject g, string method, string argument)
    {
        foreach (Component c in g.GetComponents<Component>())
        {
            MethodInfo m = Host.FindMethod(c.GetType(), method, argument == null ? 0 : 1);
            if (m == null)
                continue;
            // The text is converted to the parameter's type, so "call Tutorial SetStage 2" passes
            // a number rather than a string.
            Host.Call(c, method, argument == null ? null : Convert.ChangeType(argument, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture));
            return;
        }
        throw new ArgumentException("no method " + method + " on " + g.name);
    }

    static object Member(object target, string name)
    {
        if (target is IList list && int.TryParse(name, out int index))
            return list[index];
        // DeclaredOnly, combined with the walk up the base types, reaches private members of base
        // classes; at each level a field wins over a property.
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            if (t.GetField(name, flags) is FieldInfo f)
                return f.GetValue(target);
            if (t.GetProperty(name, flags) is PropertyInfo p)
                return p.GetValue(target);
        }
        throw new ArgumentException("no member " + name + " on " + target.GetType().Name);
    }

    static string Format(object value)
    {
        if (value is UnityEngine.Object o)
            return o ? o.name : "null";
        if (value == null)
            return "null";
        if (value is IList list && !(value is string))
            return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    /// <summary>The scene and time scale, then each active Text, each active Selectable and each Slider's value.</summary>
    void Show()
    {
        output.WriteLine("scene " + Host.ActiveScene.name + ", timeScale " + Format(Time.timeScale));
        GameObject[] live = Host.SceneObjects().Where(g => g.activeInHierarchy).ToArray();
        foreach (Text text in live.SelectMany(g => g.GetComponents<Text>()))
            output.WriteLine(text.name + ": " + text.text);
        // Slider derives from Selectable, so each active slider is listed here as on or off and
        // again below with its value.
        foreach (Selectable selectable in live.SelectMany(g => g.GetComponents<Selectable>()))
            output.WriteLine(selectable.name + ": " + (selectable.interactable ? "on" : "off"));
        foreach (Slider slider in live.SelectMany(g => g.GetComponents<Slider>()))
            output.WriteLine(slider.name + " = " + Format(slider.value));
    }
}
