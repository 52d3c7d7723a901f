// The start: does the engine's part in place of Unity. It builds the scene (GameScene), runs the
// frames and reads commands from standard input, one a line, for the player's keys and the contacts
// that the physics engine would report.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text: Main builds the scene through Begin, then turns each line of standard
/// input into a reply until input ends. Reply splits a line into a command word and the rest,
/// advances the engine in whole 1/60 s frames where a command needs time, and prints a confirmation
/// or the state it was asked for. Contacts and clicks run inside a frame, after physics and before
/// Update, through the callback that Engine.Frame takes. An exception from a command becomes one
/// error line, so a bad line does not end the loop.
/// </summary>
public static class Program {
    public static void Main() {
        Begin();
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>Loads the scene from scratch.</summary>
    public static void Begin() {
        SceneManager.Add("Game", GameScene.Build);
        SceneManager.LoadScene("Game");
        // LoadScene only records the name; the scene is built at the end of this frame, and its
        // scripts get Start on the first frame after.
        Engine.Frame();
    }

    /// <summary>Runs one command and prints what it asks for.</summary>
    public static void Run(string line) {
        Console.Write(Reply(line));
    }

    static string Reply(string line) {
        // Splitting at the first space only keeps names with spaces, such as "electricArc (3)",
        // whole in the rest.
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : "";
        try {
            switch (words[0]) {
                case "": return "";
                case "wait":
                    // Seconds become frames at 60 a second: "wait 0.5" runs 30 frames and "wait
                    // 0.01" rounds 0.6 up to 1; zero or negative runs none.
                    for (int i = (int)Math.Round(Number(rest) * 60); i > 0; i--) Engine.Frame();
                    return "waited " + rest + " s\n";
                case "hold":
                case "release":
                    Input.Hold(Key(rest), words[0] == "hold");
                    return words[0] + " " + rest + "\n";
                case "touch":
                case "leave":
                    return Contact(rest, words[0] == "touch" ? "OnTriggerEnter2D" : "OnTriggerExit2D");
                case "click":
                    Button button = Find(rest).GetComponent<Button>();
                    // The check and the click run inside the frame, before Update, so a script
                    // sees the click that same frame.
                    Engine.Frame(() => { if (button.interactable) button.onClick.Invoke(); });
                    return "clicked " + rest + "\n";
                case "show": return Show(Find(rest));
                // "tiles Enviroment 14" gives the map Enviroment and the row 14.
                case "tiles": return Tiles(Head(rest, out string y), y);
                case "pick":
                    // The value is set at once, with no frame run.
                    Find(Head(rest, out string value)).GetComponent<TMP_Dropdown>().value = (int)Number(value);
                    return "picked " + value + "\n";
                case "type": return Type(rest.Split(' ', 2));
                default: return "unknown command: " + words[0] + "\n";
            }
        } catch (Exception e) {
            // A failed parse, an unknown name or a missing argument all end up here.
            return "error: " + e.Message + "\n";
        }
    }

    /// <summary>The player enters or leaves the trigger of NAME: both sides get the message.</summary>
    static string Contact(string name, string message) {
        GameObject other = Find(name);
        GameObject player = Find("Player");
        // The messages are sent after the physics step; the other object gets its message before
        // the player does.
        Engine.Frame(() => {
            other.SendMessage(message, player.GetComponent<Collider2D>());
            player.SendMessage(message, other.GetComponent<Collider2D>());
        });
        return message + " " + name + "\n";
    }

    static string Show(GameObject gameObject) {
        Transform transform = gameObject.transform;
        var text = new StringBuilder($"{gameObject.name} at {transform.position} local {transform.localPosition} " +
                                     $"rotation {transform.rotation.eulerAngles} parent {transform.parent?.name ?? "none"}\n");
        // Skip(1) drops the Transform, which the GameObject constructor always adds first.
        foreach (Component component in gameObject.GetComponents<Component>().Skip(1)) {
            var state = new List<string>();
            // Walking up to Component with DeclaredOnly lists each member once and leaves out
            // Component's own gameObject, transform, tag and name.
            for (System.Type type = component.GetType(); type != typeof(Component); type = type.BaseType) {
                const BindingFlags members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
                state.AddRange(type.GetFields(members).Select(f => f.Name + " " + Format(f.GetValue(component))));
                state.AddRange(type.GetProperties(members).Select(p => p.Name + " " + Format(p.GetValue(component))));
            }
            text.Append($"  {component.GetType().Name}: {string.Join(", ", state)}\n");
        }
        return text.ToString();
    }

    static string Format(object value) {
        // Order matters: a string is also IEnumerable, so it must match before the list case;
        // 1.23456 prints as 1.235.
        return value switch {
            null => "null",
            float number => number.ToString("0.###", CultureInfo.InvariantCulture),
            string text => "\"" + text.Replace("\n", "\\n") + "\"",
            UnityEngine.Object obj => obj.name,
            IEnumerable items => "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]",
            _ => value.ToString(),
        };
    }

    /// <summary>Row Y of the tilemap, x from -1 to 26: a tile's name or . for none.</summary>
    static string Tiles(string map, string y) {
        Tilemap tilemap = Find(map).GetComponent<Tilemap>();
        int row = (int)Number(y);
        // A cell with no tile prints ".", so each row is 28 entries.
        return string.Join(" ", Enumerable.Range(-1, 28).Select(x => tilemap.GetTile(new Vector3Int(x, row, 0))?.name ?? ".")) + "\n";
    }

    /// <summary>Types TEXT key by key into an input field whose validator appends what it accepts.</summary>
    static string Type(string[] words) {
        TMP_InputValidator validator = words[0] switch {
            "digit" => new TMP_DigitValidator(),
            "phone" => new TMP_PhoneNumberValidator(),
            _ => throw new ArgumentException("type digit TEXT or type phone TEXT"),
        };
        string text = "";
        int pos = 0;
        foreach (char key in words[1]) {
            validator.Validate(ref text, ref pos, key);
            Console.WriteLine($"{key}: \"{text}\" pos {pos}");
        }
        return "";
    }

    static GameObject Find(string name) {
        // The first match in parent-before-child order wins; no match throws, and Reply turns that
        // into an error line.
        return GameObject.Find(name) ?? throw new ArgumentException("no object named " + name);
    }

    static KeyCode Key(string name) {
        return name switch {
            "left" => KeyCode.LeftArrow,
            "right" => KeyCode.RightArrow,
            "space" => KeyCode.Space,
            _ => throw new ArgumentException("a key is left, right or space"),
        };
    }

    /// <summary>The text before its last word, which goes to last.</summary>
    static string Head(string text, out string last) {
        int space = text.LastIndexOf(' ');
        last = text[(space + 1)..];
        // With no space, LastIndexOf gives -1, so the whole text goes to last and the head is
        // empty.
        return space < 0 ? "" : text[..space];
    }

    static float Number(string text) {
        // The invariant culture keeps "0.5" parsing the same on any locale; text that is not a
        // number throws a FormatException.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
