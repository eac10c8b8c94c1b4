/*
 * Runs the game from text commands on standard input: once the scenes are registered and the start
 * scene is loaded, each line is split into words and dispatched. A command can advance frames, set
 * mouse or key input, send a message to a shown UI object, or print the live objects or one
 * object's public component state. The input commands only set fields on Input and
 * EventSystem.current, and the frames command is what advances the engine. A malformed command
 * prints a message and the loop goes on.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Host
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Load("StartScene");
        string line;
        // Stops at end of input or once Engine.quit is set.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Missing words, unparsable numbers, unknown key names and unknown verbs all surface as
        // one of these exceptions and print "unknown command"; any other exception is not caught
        // here.
        try
        {
            if (words.Length > 0) Run(words);
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            Console.WriteLine("unknown command: " + line);
        }
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "frames":
                // "frames 5" runs up to five frames but stops, printing quit, as soon as the
                // engine quits; a count of zero or less runs none.
                for (int i = int.Parse(words[1]); i > 0 && !Engine.quit; i--)
                {
                    Engine.Frame();
                    if (Engine.quit) Console.WriteLine("quit");
                }
                break;
            case "mouse":
                // Parsed with the invariant culture, so "2.5" reads the same in every locale; the
                // pointer that an earlier ui command set is cleared.
                Input.mousePosition = new Vector3(Number(words[2]), Number(words[3]), 0);
                EventSystem.current.pointer = null;
                if (words[1] == "down") Input.mouseDown = true;
                else if (words[1] == "up") Input.mouseUp = true;
                else if (words[1] != "move") throw new ArgumentException();
                break;
            case "key":
                // The name must match a KeyCode member exactly, as in "key down Space"; any other
                // name throws ArgumentException.
                KeyCode key = Enum.Parse<KeyCode>(words[2]);
                if (words[1] == "down") Input.keysDown.Add(key);
                else if (words[1] == "up") Input.keysUp.Add(key);
                else throw new ArgumentException();
                break;
            case "ui":
                GameObject target = GameObject.Find(words[1]);
                // Only an enabled Image counts as shown, and the pointer is set to the target
                // before the message is sent.
                UnityEngine.UI.Image image = target ? target.GetComponent<UnityEngine.UI.Image>() : null;
                if (!image || !image.enabled)
                {
                    Console.WriteLine("no UI object shown: " + words[1]);
                    break;
                }
                EventSystem.current.pointer = target;
                Engine.Send(target, words[2]);
                break;
            case "show":
                if (words.Length == 1) ShowAll();
                else Show(string.Join(" ", words.Skip(1)));
                break;
            default:
                throw new ArgumentException();
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static void ShowAll()
    {
        foreach (Transform t in Engine.Live<Transform>())
        {
            Console.WriteLine(Path(t) + " " + t.position);
        }
    }

    /// <summary>
    /// Recurses up the parents, giving paths such as Canvas/Buttons/JumpButton.
    /// </summary>
    static string Path(Transform t) => t.parent ? Path(t.parent) + "/" + t.name : t.name;

    static void Show(string name)
    {
        GameObject o = GameObject.Find(name);
        if (!o)
        {
            Console.WriteLine("no active object: " + name);
            return;
        }
        Console.WriteLine($"{Path(o.transform)} tag {o.tag} layer {o.layer} position {o.transform.position}");
        foreach (Component c in Engine.Live<Component>().Where(c => c.gameObject == o))
        {
            Console.WriteLine("  " + c.GetType().Name);
            foreach (MemberInfo m in c.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public))
            {
                // Members declared on Component, Object or object are skipped, and indexers are
                // skipped because they need arguments.
                if (m.DeclaringType == typeof(Component) || m.DeclaringType == typeof(UnityEngine.Object) || m.DeclaringType == typeof(object)) continue;
                if (m is FieldInfo f) Console.WriteLine($"    {f.Name} = {Text(f.GetValue(c))}");
                if (m is PropertyInfo p && p.GetIndexParameters().Length == 0) Console.WriteLine($"    {p.Name} = {Text(p.GetValue(c))}");
            }
        }
    }

    static string Text(object value)
    {
        // Unity objects print by name, or null once destroyed; collections other than strings
        // print each item inside brackets, by these same rules.
        if (value is UnityEngine.Object o) return o ? o.name : "null";
        if (value is IEnumerable list && !(value is string)) return "[" + string.Join(", ", list.Cast<object>().Select(Text)) + "]";
        return value == null ? "null" : value.ToString();
    }
}
