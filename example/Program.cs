/*
 * Plays the game from the console. Main loads the scene and runs one frame so each woken script
 * gets its Start. It then reads lines until input ends or "quit", and Command turns each line into
 * a click, drag, key press, wait or listing, followed by one more frame. Click and Drag act only
 * on objects that Shown judges visible, meaning active and not covered by a later root with an
 * Image.
 */
using System;
using System.Globalization;
using System.Linq;
using Meldedex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. Loads the main scene, runs frames, and takes the player's
/// input as typed commands, one a line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        MainScene.Load();
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Command(line);
        }
        // Both ways out of the loop reach Quit, which destroys the scene and writes PlayerPrefs.
        Engine.Quit();
    }

    /// <summary>Carries out one typed command, then runs a frame.</summary>
    public static void Command(string line)
    {
        // Only spaces separate words, and runs of spaces are dropped, so "click  X" is still two
        // words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        if (words[0] == "click" && words.Length == 2)
        {
            Click(words[1]);
        }
        else if (words[0] == "drag" && words.Length == 3)
        {
            Drag(words[1], words[2]);
        }
        else if (words[0] == "key" && words.Length == 2 && Enum.TryParse(words[1], out KeyCode key))
        {
            Input.Press(key);
        }
        else if (words[0] == "wait" && words.Length == 2 && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
        {
            Engine.Run(seconds);
        }
        else if (words[0] == "show" && words.Length == 1)
        {
            foreach (GameObject root in Engine.GetRootGameObjects().Where(Shown))
            {
                Show(root.transform, "");
            }
        }
        else
        {
            // An unknown command returns before the frame, so it does not advance time.
            Console.WriteLine("unknown command: " + line);
            return;
        }
        Engine.Frame();
    }

    /// <summary>Clicks the shown button of that name.</summary>
    static void Click(string name)
    {
        // Buttons are searched root by root in creation order, inactive ones included, and the
        // first shown button with that name wins.
        Button button = Engine.GetRootGameObjects().SelectMany(r => r.GetComponentsInChildren<Button>())
            .FirstOrDefault(b => b.name == name && Shown(b.gameObject));
        if (button == null)
        {
            Console.WriteLine("no button shown named " + name);
            return;
        }
        // The message only reports the state; the click is still passed to the button.
        if (!button.interactable)
        {
            Console.WriteLine(name + " is disabled");
        }
        button.OnPointerClick(new PointerEventData());
    }

    /// <summary>Drags the unit in slot FROM onto slot TO, or onto the sell button with "sell".</summary>
    static void Drag(string from, string to)
    {
        GameObject[] slots = Synthesis.Instance.m_AllCarrier;
        // target stays -1 for "sell"; it is read only when the target is a slot number.
        int source, target = -1;
        if (!int.TryParse(from, out source) || source < 0 || source >= slots.Length
            || (to != "sell" && (!int.TryParse(to, out target) || target < 0 || target >= slots.Length)))
        {
            Console.WriteLine("no such slot");
            return;
        }
        if (slots[source].transform.childCount == 0 || !Shown(slots[source]))
        {
            Console.WriteLine("no unit shown in slot " + source);
            return;
        }
        GameObject drop = to == "sell" ? Synthesis.Instance.m_Sell_btn.gameObject
            : slots[target].transform.childCount > 0 ? slots[target].transform.GetChild(0).gameObject : slots[target];
        PropDrag unit = slots[source].transform.GetChild(0).GetComponent<PropDrag>();
        // The drag handlers read the drop target from pointerEnter, and begin, drag and end run
        // within one command.
        PointerEventData eventData = new PointerEventData { pointerEnter = drop };
        unit.OnBeginDrag(eventData);
        unit.OnDrag(eventData);
        unit.OnEndDrag(eventData);
    }

    /// <summary>Active, and not covered by a full screen (a root with an Image) made after its root.</summary>
    static bool Shown(GameObject gameObject)
    {
        Transform root = gameObject.transform;
        while (root.parent != null)
        {
            root = root.parent;
        }
        GameObject[] roots = Engine.GetRootGameObjects();
        // A training slot fails this test while the main screen is active, because main is a root
        // made after training and has an Image.
        return gameObject.activeInHierarchy
            && !roots.Skip(Array.IndexOf(roots, root.gameObject) + 1).Any(r => r.activeSelf && r.GetComponent<Image>() != null);
    }

    /// <summary>Prints the shown objects: name, tag, text, a bar's fill, a disabled button.</summary>
    static void Show(Transform transform, string indent)
    {
        // An inactive object is skipped along with its whole subtree. The show command checks
        // Shown only for roots, so covered children of a shown root are still printed.
        if (!transform.gameObject.activeSelf)
        {
            return;
        }
        Text text = transform.GetComponent<Text>();
        Image image = transform.GetComponent<Image>();
        Button button = transform.GetComponent<Button>();
        Console.WriteLine(indent + transform.name
            + (transform.tag == "Untagged" ? "" : " <" + transform.tag + ">")
            + (text == null ? "" : ": " + text.text)
            + (image == null || transform.parent == null ? "" : " [fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + "]")
            + (button != null && !button.interactable ? " (disabled)" : ""));
        for (int i = 0; i < transform.childCount; i++)
        {
            Show(transform.GetChild(i), indent + "  ");
        }
    }
}
