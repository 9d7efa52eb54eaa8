// The start: does the host's part for the engine stand-in, and takes a player's commands from the console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game
{
    /// <summary>
    /// One frame is a sixtieth of a second; Run and wait both step the engine by this amount.
    /// </summary>
    private const float FrameTime = 1 / 60f;

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "saves");
        Console.WriteLine("Commands: show, click NAME [N], type NAME TEXT, key P, wait SECONDS, quit");
        string line;
        // Input ends at the end of the stream, where ReadLine gives null, or at quit, even with
        // spaces around it.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.Write(Run(line));
        }
    }

    /// <summary>Registers the scenes, keeps the saves in the given folder and opens the main menu.</summary>
    public static void Start(string saveFolder)
    {
        // CreateDirectory also succeeds on a folder that already exists, so a restart on the same
        // folder keeps its saves; the scripts read the full path as persistentDataPath.
        Application.persistentDataPath = Directory.CreateDirectory(saveFolder).FullName;
        Engine.RegisterScene("MainMenu", Scenes.MainMenu);
        Engine.RegisterScene("Loading", Scenes.Loading);
        Engine.RegisterScene("Galaxy", Scenes.Galaxy);
        // LoadScene only marks the scene as pending; the Frame after it builds MainMenu and runs
        // Start on its behaviours, so the menu is ready before the first command.
        SceneManager.LoadScene("MainMenu", LoadSceneMode.Single);
        Engine.Frame(FrameTime);
    }

    /// <summary>Carries out one command, then runs one frame; returns what the command prints.</summary>
    public static string Run(string line)
    {
        // Runs of spaces count as one, so typed text is rejoined with single spaces: "type F a  b"
        // sets "a b".
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var output = words.Length == 0 ? "" : Command(words[0], words.Skip(1).ToArray());
        // The frame comes after the command, so a scene that a click loads is built now, and the
        // next command, show included, sees it.
        Engine.Frame(FrameTime);
        return output;
    }

    private static string Command(string command, string[] words)
    {
        switch (command)
        {
            case "show":
                return Show();
            case "click":
                return Click(words);
            case "type":
                // Only fields on active objects are found, so a field on a hidden page counts as
                // missing.
                var field = Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.gameObject.name == words.FirstOrDefault());
                if (field == null)
                {
                    return "no field " + words.FirstOrDefault() + "\n";
                }
                // "type NAME" with no text empties the field.
                field.text = string.Join(" ", words.Skip(1));
                return "";
            case "key":
                // The parse is case-sensitive, so "key p" is refused.
                if (!Enum.TryParse(words.FirstOrDefault(), out KeyCode key))
                {
                    return "no key " + words.FirstOrDefault() + "\n";
                }
                // The key is held only for the frame that Run runs next, which clears it at its
                // end.
                Engine.PressKey(key);
                return "";
            case "wait":
                // The invariant culture makes "1.1" parse the same under any machine locale.
                if (!float.TryParse(words.FirstOrDefault(), NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                {
                    return "wait takes a number of seconds\n";
                }
                // "wait 1.1" runs about 66 frames here, plus one more from Run; zero or a negative
                // number adds none.
                for (float time = 0; time < seconds; time += FrameTime)
                {
                    Engine.Frame(FrameTime);
                }
                return "";
            default:
                return "unknown command " + command + "\n";
        }
    }

    /// <summary>The screen as a player sees it, in the order of the hierarchy.</summary>
    private static string Show()
    {
        var screen = new StringBuilder("scene " + Engine.SceneName + "\n");
        var buttons = new Dictionary<string, int>();
        // Components come only from active objects, in hierarchy order, so hidden pages print
        // nothing.
        foreach (var component in Object.FindObjectsOfType<Component>())
        {
            var name = component.gameObject.name;
            if (component is Text text)
            {
                screen.AppendLine("text " + name + ": " + text.text);
            }
            else if (component is InputField field)
            {
                screen.AppendLine("field " + name + ": " + field.text);
            }
            else if (component is Button)
            {
                // Repeated names are numbered from the second one on: three rows give
                // DeleteButton, DeleteButton 2 and DeleteButton 3, the same N that click takes.
                buttons[name] = buttons.GetValueOrDefault(name) + 1;
                screen.AppendLine("button " + name + (buttons[name] > 1 ? " " + buttons[name] : ""));
            }
        }
        // The Loading scene builds no camera, so there this line is left out.
        if (Camera.main != null)
        {
            screen.AppendLine("camera " + Camera.main.transform.position);
        }
        foreach (var planet in GameObject.FindGameObjectsWithTag("Planet"))
        {
            // Each active object tagged Planet must carry a PlanetBehavior with a Planet, or this
            // line throws.
            screen.AppendLine("planet " + planet.GetComponent<PlanetBehavior>().Planet.Name + " " + planet.transform.position);
        }
        return screen.ToString();
    }

    /// <summary>Clicks the Nth active button whose name, or whose own or child text, is the name given.</summary>
    private static string Click(string[] words)
    {
        // The last word is read as N only when more than one word is given, so "click 3" looks for
        // a button named 3.
        var numbered = words.Length > 1 && int.TryParse(words[^1], out _);
        var name = string.Join(" ", numbered ? words[..^1] : words);
        var texts = Object.FindObjectsOfType<Text>().Where(t => t.text == name).ToList();
        // A button matches by its own name, or by holding an exactly matching text on itself or
        // below it; "click PlanetItem 3" picks index 2, and an N of 0 or less gives a negative
        // index, so null and "no button".
        var button = Object.FindObjectsOfType<Button>()
            .Where(b => b.gameObject.name == name || texts.Any(t => IsWithin(t.transform, b.transform)))
            .ElementAtOrDefault(numbered ? int.Parse(words[^1]) - 1 : 0);
        if (button == null)
        {
            return "no button " + string.Join(" ", words) + "\n";
        }
        // The listeners run now; their effects on the scene show after the frame that Run runs
        // next.
        button.onClick.Invoke();
        return "";
    }

    private static bool IsWithin(Transform transform, Transform ancestor)
    {
        // Climbs the parents up to the root, whose parent is null; a transform counts as within
        // itself.
        return transform != null && (transform == ancestor || IsWithin(transform.parent, ancestor));
    }
}
