// The host: plays Unity's part. It registers the chosen build's scenes, loads scene 0, runs one
// frame, then reads one command a line from standard input and runs one frame after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.Register(args.Length > 0 ? args[0] : "game");
        Engine.Boot(0);
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Each line is echoed before its output, so every result follows its command.
            Console.WriteLine("> " + line);
            try
            {
                // A missing word raises IndexOutOfRangeException, a bad number FormatException and
                // an unknown object ArgumentException; these print their message and the loop goes
                // on, while any other exception ends the program. A failed command skips the frame
                // at the end of Run.
                Run(line);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine(e.Message);
            }
        }
        return 0;
    }

    /// <summary>
    /// Runs one command, then one frame.
    /// </summary>
    public static void Run(string command)
    {
        // Empty entries are dropped, so extra spaces are allowed; a blank line becomes "" and
        // reaches the default case, which prints the command list.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length > 0 ? words[0] : "")
        {
            case "click":
                Click(Find(words[1]));
                break;
            case "touch":
                Engine.Touch(Number(words[1]), Number(words[2]));
                break;
            case "release":
                Engine.Release();
                break;
            case "wait":
                Engine.Wait(Number(words[1]));
                break;
            case "contact":
                Engine.Contact(Find(words[1]), Find(words[2]));
                break;
            case "part":
                Engine.Part(Find(words[1]), Find(words[2]));
                break;
            case "background":
            case "foreground":
                // Both words send the same message: "background" passes true and "foreground"
                // passes false.
                Engine.SendToAll("OnApplicationPause", words[0] == "background");
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("commands: click NAME[#N], touch X Y, release, wait SECONDS, contact A B, part A B, background, foreground, show, quit");
                break;
        }
        // A frame runs after every command that returns, including show and the command list.
        Engine.Frame();
    }

    private static float Number(string word)
    {
        // The invariant culture makes "0.5" parse with a dot whatever the machine's locale is.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The N-th active object of that name (1 when no #N is given); a clone answers to its
    /// prefab's name.
    /// </summary>
    public static GameObject Find(string name)
    {
        // For "Ball#2", parts is ["Ball", "2"] and n is 2, so the first match is skipped. A third
        // "#" part is ignored, and #0 behaves like #1 because Skip with a negative count skips
        // nothing.
        string[] parts = name.Split('#');
        int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        // "(Clone)" is removed wherever it appears in the name. Matches are counted in the order
        // of Engine.Objects.
        GameObject found = Engine.Objects.Where(go => go.activeInHierarchy && go.name.Replace("(Clone)", "") == parts[0]).Skip(n - 1).FirstOrDefault();
        if (found == null)
        {
            throw new ArgumentException("no active object " + name);
        }
        return found;
    }

    /// <summary>
    /// A tap: a Button's onClick, a Toggle turned on, an EventTrigger's pointer-down.
    /// </summary>
    private static void Click(GameObject target)
    {
        // One object may react in all three ways. Only the Button checks interactable; the Toggle
        // is set and the triggers fire either way.
        Button button = target.GetComponent<Button>();
        if (button != null && button.interactable)
        {
            button.onClick.Invoke();
        }
        Toggle toggle = target.GetComponent<Toggle>();
        if (toggle != null)
        {
            toggle.isOn = true;
        }
        EventTrigger trigger = target.GetComponent<EventTrigger>();
        if (trigger != null)
        {
            // ToList copies the matching entries first, so a callback that edits the triggers list
            // cannot disturb the loop.
            trigger.triggers.Where(e => e.eventID == EventTriggerType.PointerDown).ToList().ForEach(e => e.callback.Invoke(new BaseEventData()));
        }
    }

    /// <summary>
    /// The screen: each active object's path, with its text, sprite, toggle and position where it
    /// has them.
    /// </summary>
    private static void Show()
    {
        foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            string path = go.name;
            // The path is built by putting each parent's name in front, up to the root, e.g.
            // "Canvas/Menu/Play".
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                path = t.gameObject.name + "/" + path;
            }
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            Toggle toggle = go.GetComponent<Toggle>();
            Animator animator = go.GetComponent<Animator>();
            // Each part is added only when the object has that component. Newlines in text print
            // as \n, and the x scale is shown only when it is not 1.
            Console.WriteLine(path
                + (text != null ? " \"" + text.text.Replace("\n", "\\n") + "\"" : "")
                + (image != null && image.sprite != null ? " [" + image.sprite.name + "]" : "")
                + (sprite != null ? " [" + (sprite.sprite != null ? sprite.sprite.name : "") + "] at " + go.transform.position : "")
                + (go.transform.localScale.x != 1 ? " scale " + go.transform.localScale.x : "")
                + (toggle != null ? (toggle.isOn ? " (on)" : " (off)") : "")
                + (animator != null && animator.GetBool("Open") ? " (open)" : ""));
        }
    }
}
