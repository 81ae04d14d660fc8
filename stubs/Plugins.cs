// Stand-ins for the native sound plugin (AudioCenter) and the Vibration helper: no device here,
// so each prints one line when it acts.
using System;
using System.Collections.Generic;

public static class AudioCenter
{
    static readonly List<string> sounds = new List<string>();

    public static int loadSound(string name)
    {
        sounds.Add(name);
        return sounds.Count - 1;
    }

    public static void playSound(int id) { Console.WriteLine("sound: " + sounds[id]); }
    public static void unloadSound(int id) { }
}

public static class Vibration
{
    public static void Vibrate(long milliseconds) { Console.WriteLine("vibrate: " + milliseconds + " ms"); }
}
