// The start: does the host's part that Unity would do for the scripts in src/. It defines the scenes
// "Menu" and "Level1", opens the menu, plays frames from typed lines and prints the screen after each.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Console words for held keys. The match is case-sensitive, so F1 must be typed in capitals.
    /// </summary>
    static readonly Dictionary<string, KeyCode> keys = new()
    {
        ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow, ["up"] = KeyCode.UpArrow,
        ["down"] = KeyCode.DownArrow, ["F1"] = KeyCode.F1, ["esc"] = KeyCode.Escape,
    };

    // Defines both scenes, as the editor would, and opens the menu.
    public static void Scenes()
    {
        // Engine.Load clears the object list before running the stored builder, so each load
        // builds fresh objects.
        Engine.scenes["Menu"] = () =>
        {
            new GameObject("Menu").AddComponent<StartAusMenu>();
            Label("Hilfe", "Press F1 to start the game.");
        };
        Engine.scenes["Level1"] = Level1;
        // Builds the menu and sends Awake at once. Start waits for the first frame.
        Engine.Load("Menu");
    }

    static void Level1()
    {
        var spieler = Body("Spieler", null, 0, -4.4f).AddComponent<Spieler>();
        spieler.gewinn = Body("Gewinn", "Gewinn", 4, -2.7f);
        Body("Gefahr1", "Gefahr", -3, -1.3f).AddComponent<Gefahren>();
        Body("Gefahr2", "Gefahr", 3, 1.6f).AddComponent<Gefahren>();
        // Matches the 6 in the Coins label's first text.
        spieler.mustHaveCoins = 6;
        spieler.Coins = Label("Coins", "Coins: 0 / 6");
        spieler.Lives = Label("Lives", "Lives: 3");
        spieler.zeitAnzeige = Label("Zeit", "Time: 0.0 sec.");
        spieler.zeitAltanzeige = Label("BesteZeit", "Best Time: 0.0 sec.");
        spieler.letzteZeitAnzeige = Label("LetzteZeit", "Last Time: 0.0 sec.");
        spieler.info = Label("Info", "The game starts when you press any key.\nUse the arrow keys to steer the black player.\nCollect green points and avoid red opponents.");
        spieler.neuesSpiel = new GameObject("new").AddComponent<Button>();
        spieler.neuesSpiel.onClick = spieler.SpielNeuButton_Click;
        spieler.spielBeenden = new GameObject("quit").AddComponent<Button>();
        spieler.spielBeenden.onClick = spieler.SpielBeendenButton_Click;
    }

    /// <summary>
    /// Engine.Touch treats each body as a square of side 1, so two bodies touch when both
    /// coordinates differ by less than 1.
    /// </summary>
    static GameObject Body(string name, string tag, float x, float y)
    {
        var body = new GameObject(name) { tag = tag };
        body.transform.position = new Vector3(x, y, 0);
        body.AddComponent<BoxCollider2D>();
        return body;
    }

    static Text Label(string name, string text)
    {
        var label = new GameObject(name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// First throws InvalidOperationException when no object in the running scene has the name.
    /// </summary>
    public static GameObject Find(string name) => Engine.objects.First(o => o.name == name);

    // Clicks the button "new" or "quit" if it is shown.
    public static void Click(string name)
    {
        var button = Find(name);
        // A hidden button ignores the command. The click runs outside any frame, so a scene load
        // it asks for waits for the next Engine.Frame.
        if (button.activeSelf)
        {
            button.GetComponent<Button>().onClick();
        }
    }

    static void Main()
    {
        Scenes();
        // Starting from an empty line prints the menu's screen before any input. The loop ends
        // when ReadLine returns null at end of input, or when Application.Quit sets Engine.quit.
        for (string line = ""; !Engine.quit && line != null; line = Console.ReadLine())
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0 && (words[0] == "new" || words[0] == "quit"))
            {
                Click(words[0]);
            }
            else if (words.Length > 0 && (words[0] == "wait" || keys.ContainsKey(words[0])))
            {
                // wait holds no key, and a key word holds just that one key.
                var held = words[0] == "wait" ? new KeyCode[0] : new[] { keys[words[0]] };
                // The count is the second word, else 1. A non-number makes int.Parse throw, and
                // zero or less plays nothing. For example, right 60 plays 60 frames holding
                // RightArrow.
                for (int n = words.Length > 1 ? int.Parse(words[1]) : 1; n > 0 && !Engine.quit; n--)
                {
                    Engine.Frame(held);
                }
            }
            else if (words.Length > 0)
            {
                Console.WriteLine("Type left, right, up, down, F1 or esc [frames], wait frames, new or quit.");
            }
            // The screen: enabled texts, buttons shown, and the positions of the objects that collide.
            foreach (var o in Engine.objects.Where(o => o.activeSelf))
            {
                var text = o.GetComponent<Text>();
                Console.Write(text != null ? (text.enabled ? text.text + "\n" : "")
                    : o.GetComponent<Button>() != null ? "[" + o.name + "]\n"
                    : o.GetComponent<BoxCollider2D>() != null ? $"{o.name} {o.transform.position.x:0.0} {o.transform.position.y:0.0}\n" : "");
            }
            Console.WriteLine();
        }
    }
}
