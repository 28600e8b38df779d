// The host's part, the start: builds the scenes, runs the frames, and turns typed commands into what devices and
// the physics engine would send the scripts. `dotnet run --project example [Scene]`
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Seconds in every frame the host runs; 'wait 1' comes to 50 such frames.
    /// </summary>
    public const float Step = 0.02f;

    static void Main(string[] args)
    {
        // Numbers printed with the current culture, such as the vectors and colours in 'show',
        // then use a dot as the decimal separator whatever the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        // With no argument the menu scene is started.
        Start(args.Length > 0 ? args[0] : "Menu");
        Console.WriteLine("Commands: join | <player> <Action> [value] | wait <seconds> | trigger <a> <b> | collide <a> <b> | key <KeyCode> down|up | show [object]");
        string line;
        // Reads until the input ends; each line is one command followed by one frame.
        while ((line = Console.ReadLine()) != null)
        {
            var answer = Run(line);
            if (answer != "")
            {
                Console.WriteLine(answer);
            }
        }
    }

    // A fresh start: nothing kept from before, the scene built and its first frame run
    public static void Start(string scene)
    {
        // Registering again only replaces the same three entries by name.
        Scenes.Register();
        // Keys held down in an earlier run would otherwise still read as down.
        Input.held.Clear();
        // Every object goes, even one kept across loads, which Load itself would spare; a copy of
        // the list is walked because Destroy removes from Engine.objects.
        foreach (var left in Engine.objects.ToArray())
        {
            GameObject.Destroy(left);
        }
        Engine.Load(scene);
        // This frame runs the new scene's Start methods before the first command arrives.
        Engine.Frame(Step);
    }

    // One command, then one frame; the answer is what the screen shows or what went wrong
    public static string Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string answer;
        try
        {
            // A blank line gives an empty answer but still costs a frame below.
            answer = words.Length == 0 ? "" : Command(words);
        }
        catch (Exception e)
        {
            // Bad input throws, for example a missing word, an unknown key name or a number that
            // will not parse, and the exception's message becomes the answer.
            answer = "Cannot do '" + line + "': " + e.Message;
        }
        // The frame runs whether the command worked or not, so every input line advances time by
        // one Step.
        Engine.Frame(Step);
        return answer;
    }

    static string Command(string[] words)
    {
        switch (words[0])
        {
            case "join":
                var manager = GameObject.FindObjectOfType<PlayerInputManager>();
                // JoinPlayer giving null is read as joining being closed.
                return manager == null ? "Nobody joins in this scene" : manager.JoinPlayer() == null ? "Joining is closed" : "";
            case "wait":
                // The frame count is seconds over Step, rounded, less one because Run adds a frame
                // after the command: 'wait 0.1' gives 5, so 4 frames here and 1 in Run; zero or
                // less runs only Run's frame.
                for (int i = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Step); i > 1; i--)
                {
                    Engine.Frame(Step);
                }
                return "";
            case "trigger":
            case "collide":
                // Each side uses the first Collider on the object found; a missing one arrives as
                // null and Contact refuses it.
                return Contact(words[0] == "trigger", Find(words[1]).GetComponent<Collider>(), Find(words[2]).GetComponent<Collider>());
            case "key":
                var key = Enum.Parse<KeyCode>(words[1]);
                // Any word other than down releases the key.
                if (words[2] == "down")
                {
                    Input.held.Add(key);
                }
                else
                {
                    Input.held.Remove(key);
                }
                return "";
            case "show":
                return words.Length == 1 ? Screen() : Describe(Find(words[1]));
            default:
                // A lone word that is no command cannot be an action, which needs an object and an
                // action name.
                if (words.Length == 1)
                {
                    return "Unknown command " + words[0];
                }
                // What PlayerInput sends: On<Action> with the value, a number or x,y; a button press without one
                var value = words.Length == 2 ? new[] { 1f } : words[2].Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                // One number is sent as a float and two or more as a Vector2 of the first two, so
                // a value of 0.5,-1 sends (0.5, -1) and any third number is ignored; a press with
                // no value sends 1.
                Find(words[0]).SendMessage("On" + words[1], new InputValue(value.Length == 1 ? value[0] : new Vector2(value[0], value[1])));
                return "";
        }
    }

    static GameObject Find(string nameOrTag)
    {
        // Only active scene objects are searched, in the order they were made, and the first whose
        // tag or name matches wins; no match throws, which Run turns into the answer.
        return GameObject.FindObjectsOfType<GameObject>().FirstOrDefault(o => o.tag == nameOrTag || o.name == nameOrTag)
            ?? throw new ArgumentException("no active object is named or tagged " + nameOrTag);
    }

    // As the physics engine does: each of the two gets the message with the other
    static string Contact(bool trigger, Collider a, Collider b)
    {
        if (a == null || b == null || !a.enabled || !b.enabled)
        {
            return "No contact: both need an enabled collider";
        }
        // Both directions get the same kind of message.
        foreach (var (self, other) in new[] { (a, b), (b, a) })
        {
            // Checked again for each side, because the first side's handler may have destroyed the
            // other, and a destroyed object tests false.
            if (self)
            {
                // A trigger passes the other collider itself; a collision wraps it in a Collision.
                self.gameObject.SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? other : new Collision(other), SendMessageOptions.DontRequireReceiver);
            }
        }
        return "";
    }

    static string Screen()
    {
        var screen = new StringBuilder("Scene " + SceneManager.GetActiveScene().name);
        foreach (var label in GameObject.FindObjectsOfType<Text>())
        {
            // Line breaks inside a label are flattened so each label stays on one line of the
            // answer.
            screen.Append("\n" + label.name + ": " + label.text.Replace("\n", " ") + " " + label.color);
        }
        // Then every active object, with its tag and world position.
        foreach (var shown in GameObject.FindObjectsOfType<GameObject>())
        {
            screen.Append("\n  " + shown.name + " [" + shown.tag + "] " + shown.transform.position);
        }
        return screen.ToString();
    }

    static string Describe(GameObject shown)
    {
        var text = new StringBuilder(shown.name + " [" + shown.tag + "] layer " + shown.layer + " at " + shown.transform.position);
        foreach (var component in shown.GetComponents<Component>())
        {
            text.Append("\n  " + component.GetType().Name + ": " + Fields(component, typeof(Component)));
        }
        return text.ToString();
    }

    static string Fields(object owner, Type stop)
    {
        var fields = new List<string>();
        // Walks from the object's own type up to, but not into, stop, so the fields of the engine
        // base classes stay out.
        for (var type = owner.GetType(); type != stop; type = type.BaseType)
        {
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // An auto-property's field, named like <speed>k__BackingField, is shown as speed.
                fields.Add(field.Name.Replace(">k__BackingField", "").TrimStart('<') + "=" + Value(field.GetValue(owner)));
            }
        }
        return string.Join(", ", fields);
    }

    static string Value(object value)
    {
        if (value is UnityEngine.Object obj)
        {
            // A destroyed object prints null; GameObjects and components print only their name
            // rather than their fields; any other engine object, such as a Material, is opened up
            // with its own fields in braces.
            return !obj ? "null" : obj is GameObject || obj is Component ? obj.name : obj.name + "{" + Fields(obj, typeof(UnityEngine.Object)) + "}";
        }
        // A string is enumerable too, but it must print whole; null items in a list are left out.
        if (value is IEnumerable list && !(value is string))
        {
            return "[" + string.Join(", ", list.Cast<object>().Where(item => item != null).Select(Value)) + "]";
        }
        return value == null ? "null" : value.ToString();
    }
}
