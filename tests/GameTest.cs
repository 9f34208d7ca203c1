/*
 * Base fixture whose constructor points Application.persistentDataPath at a new temporary folder
 * before Host.Start, so the host reads and writes preferences there. Dispose deletes that folder
 * with everything in it. The helpers drive the game through Host.Command, one text command per
 * string, and join the replies. They inspect the scene by object name and can capture what the
 * game writes to the console.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Each test starts the host afresh, with its own preferences folder, and plays through its commands.
public abstract class GameTest : IDisposable
{
    protected readonly string folder = Directory.CreateTempSubdirectory().FullName;

    protected GameTest()
    {
        Application.persistentDataPath = folder;
        Host.Start();
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    protected static string Play(params string[] lines)
    {
        return string.Concat(lines.Select(Host.Command));
    }

    // Starts a match with these start-menu commands.
    protected static void StartMatch(params string[] options)
    {
        Play(new[] { "click Play" }.Concat(options).Append("click StartGame").ToArray());
    }

    protected static string Text(string name)
    {
        return GameObject.Find(name)?.GetComponent<TextMeshProUGUI>().text;
    }

    protected static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    protected static bool IsOn(string name)
    {
        return GameObject.Find(name).GetComponent<Toggle>().isOn;
    }

    protected static GameObject Ball => UnityEngine.Object.FindObjectOfType<BallController>().gameObject;

    protected static GameObject Paddle(int side)
    {
        // Only instantiated copies, whose names end in "(Clone)", count, and the side is the sign
        // of x: -1 picks the paddle at x = -9, and 1 picks the one at positive x.
        return Engine.Objects.First(o => o.name.EndsWith("(Clone)") && Math.Sign(o.transform.position.x) == side && o.GetComponent<PaddleController>() != null);
    }

    protected static string Output(Action play)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            play();
        }
        finally
        {
            // Restored in finally so that a failing step still leaves later tests writing to the
            // real console.
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
