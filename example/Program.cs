// The host: does what Unity does for the built game. It registers the scenes, starts with "Preloader",
// runs one frame for each line of standard input (the KeyCode names held in that frame, or "wait N" for
// N frames with nothing held) and prints each shown text that changed, behind its object's name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;

public static class Program
{
    static readonly Dictionary<TMP_Text, string> shown = new Dictionary<TMP_Text, string>();

    public static int Main()
    {
        Engine.PersistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(Environment.CurrentDirectory, "gamedata");
        Directory.CreateDirectory(Engine.PersistentDataPath);
        Scenes.Register();
        Engine.Start("Preloader");
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            RunLine(line, PrintTexts);
        return 0;
    }

    /// <summary>Runs the frames one input line asks for, calling afterFrame after each.</summary>
    public static void RunLine(string line, Action afterFrame = null)
    {
        string[] words = line.Split(new[] { ' ', ',', '+' }, StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        var keys = new List<KeyCode>();
        if (words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out int n)) frames = n;
        else
            foreach (string word in words)
            {
                if (Enum.TryParse(word, true, out KeyCode key)) keys.Add(key);
                else Console.Error.WriteLine($"unknown key '{word}'");
            }
        Engine.Hold(keys.ToArray());
        for (int i = 0; i < frames && !Engine.QuitRequested; i++)
        {
            Engine.Frame();
            afterFrame?.Invoke();
        }
    }

    static void PrintTexts()
    {
        var visible = UnityEngine.Object.FindObjectsOfType<TMP_Text>().ToList();
        foreach (TMP_Text text in visible)
        {
            if (shown.TryGetValue(text, out string before) && before == text.text) continue;
            string[] lines = text.text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
            if (lines.Length > 0) Console.WriteLine($"{text.name}: {string.Join(" | ", lines)}");
        }
        shown.Clear();
        foreach (TMP_Text text in visible) shown[text] = text.text;
    }
}
