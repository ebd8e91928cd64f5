// The start: loads the boot scene, then runs frames (1/60 s each, paced to real time) and reads typed lines:
// a key name (Space, Escape, F, J, V, N), `click NAME`, `screen`, `wait SECONDS`, `quit`.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using StandIn;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        var lines = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.Add("quit");
        });
        reader.IsBackground = true;
        reader.Start();

        MainScene.Register();
        Engine.PaceToRealTime = true;
        Engine.LoadScene(MainScene.Boot);
        while (!Engine.QuitRequested)
        {
            string line;
            if (!lines.TryTake(out line)) { Engine.Step(); continue; }
            if (!Command(line.Trim())) break;
        }
        return 0;
    }

    // Runs one typed command; false when it says to stop.
    public static bool Command(string line)
    {
        if (line.Length == 0) return true;
        string[] parts = line.Split(new[] { ' ' }, 2);
        string word = parts[0];
        string rest = parts.Length > 1 ? parts[1].Trim() : "";
        KeyCode key;
        if (word == "quit") return false;
        if (word == "screen") Console.WriteLine(Engine.Screen());
        else if (word == "wait") Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
        else if (word == "click")
        {
            if (!Engine.Click(rest)) Console.WriteLine("nothing active named " + rest + " to click");
            Engine.Step();
        }
        else if (Enum.TryParse(word, out key))
        {
            Engine.PressKey(key);
            Engine.Step();
        }
        else Console.WriteLine("unknown command: " + line);
        return true;
    }
}
