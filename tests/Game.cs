// Runs the example as a user starts it, with the commands typed into it, and reads what it prints
// and the PlayerPrefs file it leaves.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

public class Game
{
    public string Output = "";

    /// <summary>Commands that open a level from the menu and wait until it takes input.</summary>
    public static string Open(int level) { return "click Levels;wait 0.3;click Level" + level + ";wait 0.8;"; }
    public Dictionary<string, string> Prefs;

    /// <summary>PlayerPrefs with diamonds enough to open any level.</summary>
    public const string All = "sumDiamonds=1000";

    public static Game Run(string commands, string prefs = "")
    {
        string path = Path.GetTempFileName();
        File.WriteAllText(path, prefs.Replace(";", "\n"));
        var start = new ProcessStartInfo("dotnet", "example.dll") { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardInput = true, RedirectStandardOutput = true };
        start.Environment["PLAYERPREFS_PATH"] = path;
        using var process = Process.Start(start);
        process.StandardInput.Write(commands.Replace(";", "\n"));
        process.StandardInput.Close();
        var game = new Game { Output = process.StandardOutput.ReadToEnd() };
        process.WaitForExit();
        game.Prefs = File.ReadAllLines(path).ToDictionary(l => l.Split('=')[0], l => l.Split('=')[1]);
        File.Delete(path);
        return game;
    }

    /// <summary>The output after the n-th command that starts with these words (n from 1; -1 the last).</summary>
    public string After(string command, int n = 1)
    {
        var parts = Regex.Split(Output, "^> ", RegexOptions.Multiline).Where(p => p.StartsWith(command)).ToList();
        return parts[n < 0 ? parts.Count + n : n - 1];
    }

    /// <summary>What the n-th show printed for that object.</summary>
    public string Seen(string name, int n = 1)
    {
        return Regex.Match(After("show", n), "^" + name + ": (.*)$", RegexOptions.Multiline).Groups[1].Value;
    }

    /// <summary>The screen position of that object in the n-th show.</summary>
    public (int x, int y) At(string name, int n = 1)
    {
        var m = Regex.Match(Seen(name, n), @"at (-?\d+),(-?\d+)");
        return (int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
    }

    public double Angle(string name, int n = 1)
    {
        return double.Parse(Regex.Match(Seen(name, n), @"angle (-?[\d.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
    }
}
