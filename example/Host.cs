/*
 * The host program: does the engine's part for the game's scripts on the stand-in of stubs/. It
 * loads the main menu, then reads one command a line and runs one frame of 1/60 s after each,
 * turning the commands into a player's clicks and key presses and into the physics callbacks.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public static class Host
{
    public const float Frame = 1f / 60f;

    public static void Main()
    {
        Start();
        string line;
        while (!Engine.QuitCalled && (line = Console.ReadLine()) != null)
        {
            Console.Write(Command(line));
        }
        // The end of input closes the window: the preferences are saved as on a quit.
        if (!Engine.QuitCalled)
        {
            Application.Quit();
        }
    }

    public static void Start()
    {
        Engine.Boot(Scenes.MainMenu, Scenes.Game);
    }

    // Runs one command and then its frames; returns what the command prints.
    public static string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = words.ElementAtOrDefault(1);
        string output = "";
        int frames = 1;
        try
        {
            switch (words.FirstOrDefault())
            {
                case "click":
                    output = Press<Button>(name, button => button.onClick.Invoke());
                    break;
                case "toggle":
                    // In a group a click turns the toggle on; alone it flips.
                    output = Press<Toggle>(name, toggle => toggle.isOn = toggle.group != null || !toggle.isOn);
                    break;
                case "type":
                    string text = string.Join(" ", words.Skip(2));
                    output = Press<InputField>(name, field =>
                    {
                        field.text = text;
                        field.onEndEdit.Invoke(text);
                    });
                    break;
                case "slide":
                    float value = Number(words, 2);
                    output = Press<Slider>(name, slider => slider.value = value);
                    break;
                case "input":
                    PlayerInput input = UnityEngine.Object.FindObjectOfType<PlayerInput>();
                    if (input == null || name == null || !input.actions.ContainsKey(name))
                    {
                        output = Missing("input", name);
                        break;
                    }
                    input.actions[name](new InputAction.CallbackContext(words.Length > 2 ? Number(words, 2) : 0f));
                    break;
                case "hit":
                    BallController ball = UnityEngine.Object.FindObjectOfType<BallController>();
                    if (ball == null)
                    {
                        output = Missing("ball", null);
                        break;
                    }
                    if (words.Length > 2)
                    {
                        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(Number(words, 1), Number(words, 2));
                    }
                    ball.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D());
                    break;
                case "goal":
                    GameObject goal = name == "left" || name == "right" ? GameObject.Find(name == "left" ? "LeftGoal" : "RightGoal") : null;
                    if (goal == null)
                    {
                        output = Missing("goal", name);
                        break;
                    }
                    goal.SendMessage("OnTriggerEnter2D", UnityEngine.Object.FindObjectOfType<BallController>()?.GetComponent<Collider2D>());
                    break;
                case "wait":
                    frames = (int)Math.Round(Number(words, 1) / Frame);
                    break;
                case "show":
                    output = Show();
                    break;
                default:
                    output = "Unknown command: " + line + "\n";
                    break;
            }
        }
        catch (FormatException)
        {
            output = "Not a number in: " + line + "\n";
        }
        for (int i = 0; i < frames && !Engine.QuitCalled; i++)
        {
            Engine.Step(Frame);
        }
        return output;
    }

    private static float Number(string[] words, int index)
    {
        return float.Parse(words.ElementAtOrDefault(index) ?? "", CultureInfo.InvariantCulture);
    }

    // Presses the active control of that name.
    private static string Press<T>(string name, Action<T> press) where T : Component
    {
        T control = GameObject.Find(name)?.GetComponent<T>();
        if (control == null)
        {
            return Missing(typeof(T).Name.ToLowerInvariant(), name);
        }
        press(control);
        return "";
    }

    private static string Missing(string what, string name)
    {
        return "No " + what + (name == null ? "" : " " + name) + " on screen\n";
    }

    // Each active object with its position and the visible state of its components.
    private static string Show()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject gameObject in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            string state = string.Join(", ", gameObject.Components.Select(c => c.ToString()).Where(s => s != ""));
            screen.AppendLine(gameObject.name + " " + gameObject.transform.position + (state == "" ? "" : ": " + state));
        }
        return screen.ToString();
    }
}
