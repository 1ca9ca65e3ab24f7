// The host: `dotnet run --project start -- MODE [SECONDS]` launches the game in MODE and runs the
// player loop, printing the visible HUD texts and the open panels once a game second.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1 || !Scenes.Modes.Contains(args[0]))
        {
            Console.Error.WriteLine("usage: start MODE [SECONDS]   MODE: " + string.Join(", ", Scenes.Modes));
            return 2;
        }
        float seconds = args.Length > 1 ? float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture) : 5;
        Scenes.Launch(args[0]);
        for (int s = 1; s <= seconds; s++)
        {
            Engine.Run(1);
            Console.WriteLine(s + "s " + Hud());
        }
        return Engine.errors.Count == 0 ? 0 : 1;
    }

    // What the player sees: the texts and panels active under the canvas.
    public static string Hud()
    {
        GameObject canvas = GameObject.Find("Canvas");
        List<string> seen = new List<string>();
        Show(canvas.transform, seen);
        return string.Join("  ", seen);
    }

    static void Show(Transform t, List<string> seen)
    {
        foreach (Transform child in t)
        {
            if (!child.gameObject.activeSelf) continue;
            Text text = child.GetComponent<Text>();
            if (text != null && text.text != "") seen.Add(child.name + "=" + text.text);
            else if (child.name.EndsWith("Panel")) seen.Add("[" + child.name + "]");
            Show(child, seen);
        }
    }
}
