/*
 * Drives the game from text: Main registers the scenes, starts on the menu and passes standard
 * input to Run. Run turns each line into engine input, a number of frames to play, a menu button
 * press or a printout, until input ends or the game quits. Show prints each object of a name with
 * its components' fields, which are read by reflection and nested into lists and [Serializable]
 * classes.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The host: loads the menu, as a Unity build starts at its first scene, and plays the scenes from
/// commands typed one a line.
/// </summary>
public static class Program {

    public static void Main() {
        Scenes.Register();
        Engine.Start("MainMenu");
        Run(Console.In);
    }

    public static void Run(TextReader input) {
        string line;
        while (!Engine.HasQuit && (line = input.ReadLine()) != null) {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            try {
                switch (words[0]) {
                    case "axis": Input.SetAxis(words[1], float.Parse(words[2])); break;
                    case "button": Input.SetButton(words[1], words[2] == "1"); break;
                    case "key": Input.PressKey(Enum.Parse<KeyCode>(words[1])); break;
                    case "run":
                        // For example "run 120" plays two seconds of game time at time scale 1,
                        // and stops early on the frame the game quits.
                        for (int i = int.Parse(words[1]); i > 0 && !Engine.HasQuit; i--) Engine.Step();
                        break;
                    // The menu's buttons call the UISystem method of that name, as their OnClick does.
                    case "click": typeof(UISystem).GetMethod(words[1]).Invoke(UnityEngine.Object.FindObjectOfType<UISystem>(), null); break;
                    case "show": Show(words[1]); break;
                    default: Console.WriteLine("unknown command: " + line); break;
                }
            } catch (Exception e) {
                // Reflection wraps the error of a method it calls, so the inner message is shown;
                // a missing word or a bad number also lands here, and only that line is skipped.
                Console.WriteLine($"cannot do '{line}': {(e.InnerException ?? e).Message}");
            }
        }
        if (Engine.HasQuit) Console.WriteLine("the game quit");
    }

    static void Show(string name) {
        foreach (GameObject g in Engine.Find(name)) {
            Console.WriteLine($"{g.name}: active={g.activeInHierarchy} position={g.transform.position} rotation={g.transform.rotation}");
            foreach (Component c in g.GetComponents<Component>()) Console.WriteLine($"  {c.GetType().Name} {Fields(c)}");
        }
    }

    // Every field, private ones too, down to the engine's own component types.
    static string Fields(object target) {
        var fields = Enumerable.Empty<FieldInfo>();
        for (Type t = target.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType) {
            // Base types' fields go in front, so the list runs from the most basic class down to
            // the script's own fields.
            fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Concat(fields);
        }
        // A backing field prints under its property's name: "<speed>k__BackingField" loses the '<'
        // and is cut at '>', leaving "speed".
        return "{" + string.Join(", ", fields.Select(f => f.Name.Trim('<').Split('>')[0] + "=" + Format(f.GetValue(target)))) + "}";
    }

    static string Format(object value) {
        // An engine object that tests false, as a destroyed one does, prints as null.
        if (value is null || value is UnityEngine.Object o && !o) return "null";
        if (value is string || value is UnityEngine.Object || !value.GetType().IsClass) return value.ToString();
        if (value is IEnumerable items) return "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]";
        return value.GetType().IsDefined(typeof(SerializableAttribute), false) ? Fields(value) : value.ToString();
    }
}
