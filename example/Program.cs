// The start: does the Unity player's part. It registers the scene builders, loads scene 0 and
// runs the loop on commands typed on standard input, one a line; at the end it saves PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // The camera is set before any scene is built because Pixels, and Engine's pointer lookup,
        // convert through Camera.main; at 100 px a unit the 1080 by 1920 screen spans 10.8 by 19.2
        // world units.
        Camera.main = new Camera { pixelWidth = 1080, pixelHeight = 1920, pixelsPerUnit = 100 };
        SceneManager.builder = Scenes.Build;
        SceneManager.LoadScene(0);
        // Frame builds a pending scene at its start, so this first frame creates scene 0 and runs
        // its Awake and Start calls before any command is read.
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null) Run(line.Trim());
        PlayerPrefs.Save();
    }

    static void Run(string line)
    {
        Console.WriteLine("> " + line);
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every word after the command becomes a number, and a word that does not parse becomes
        // NaN but still counts, so "tap 1 x" passes the two-number check below with a NaN
        // coordinate.
        float[] n = words.Skip(1).Select(w => float.TryParse(w, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        switch (words.FirstOrDefault())
        {
            case "show": Show(); return;
            case "click":
                // The name is everything after the five letters of "click", so names with spaces
                // work; a bare "click" gives an empty name and prints "no button".
                string name = line.Substring(5).Trim();
                // Live only covers objects active in the hierarchy, so buttons on hidden panels
                // are skipped; where several shown buttons share a name, such as "Home", the first
                // in object order is pressed.
                var button = Engine.Live<Button>().FirstOrDefault(b => b.name == name && b.enabled && b.interactable);
                if (button == null) Console.WriteLine("no button " + name);
                else button.onClick.Invoke();
                Engine.Frame();
                return;
            // A command with the wrong count of numbers fails its when guard and falls through to
            // "unknown command".
            case "tap" when n.Length == 2:
                // With zero frames Drag makes a single press frame at the point, and Lift then
                // releases it.
                Drag(n[0], n[1], n[0], n[1], 0);
                Lift();
                return;
            case "drag" when n.Length == 4:
                Drag(n[0], n[1], n[2], n[3], 10);
                Lift();
                return;
            // Unlike drag, hold leaves the pointer down until a later lift.
            case "hold" when n.Length == 4:
                Drag(n[0], n[1], n[2], n[3], 10);
                return;
            case "lift":
                Lift();
                return;
            case "back":
                Input.Back();
                Engine.Frame();
                return;
            case "wait" when n.Length == 1:
                Engine.Wait(n[0]);
                return;
        }
        Console.WriteLine("unknown command: " + line);
    }

    static void Drag(float x1, float y1, float x2, float y2, int frames)
    {
        // The loop makes frames + 1 pointer frames; for drag 0 0 100 0 with 10 frames, k runs 0,
        // 0.1 … 1 and the pointer sits at x 0, 10 … 100, pressed in all eleven.
        for (int i = 0; i <= frames; i++)
        {
            float k = frames == 0 ? 1 : (float)i / frames;
            Input.Pointer(x1 + (x2 - x1) * k, y1 + (y2 - y1) * k, true);
            Engine.Frame();
        }
    }

    static void Lift()
    {
        Input.Pointer(Input.mousePosition.x, Input.mousePosition.y, false);
        // 2 * frame seconds rounds to exactly two frames in Engine.Wait.
        Engine.Wait(2 * Engine.frame);
    }

    static void Show()
    {
        Scene scene = SceneManager.GetActiveScene();
        Console.WriteLine("scene " + scene.buildIndex + " " + scene.name);
        // The roots are copied to a list first; each is then printed depth-first.
        foreach (var o in Engine.objects.Where(o => o.transform.parent == null).ToList()) Show(o);
        // A looping source is taken as music: it prints stopped when not playing, else muted or
        // playing.
        foreach (var music in Engine.Live<AudioSource>().Where(a => a.loop))
            Console.WriteLine(music.name + ": " + (!music.isPlaying ? "stopped" : music.mute ? "muted" : "playing"));
    }

    static void Show(GameObject o)
    {
        // An inactive object is skipped along with its whole subtree; an active one with no listed
        // parts prints nothing but its children are still visited.
        if (!o.activeSelf) return;
        var parts = new List<string>();
        if (o.GetComponent<TextMeshProUGUI>() is { enabled: true } text) parts.Add("\"" + text.text + "\"");
        if (o.GetComponent<Image>() is { enabled: true } image) parts.Add("image " + image.sprite?.name + " " + Hex(image.color));
        if (o.GetComponent<SpriteRenderer>() is { enabled: true } sprite) parts.Add("sprite " + sprite.sprite?.name + " " + Hex(sprite.color));
        if (o.GetComponent<LineRenderer>() is { enabled: true } line)
            parts.Add("line" + string.Concat(Enumerable.Range(0, line.positionCount).Select(k => " " + Pixels(line.GetPosition(k)))));
        if (o.GetComponent<Animator>() is { enabled: true } anim)
            parts.Add("anim " + anim.GetCurrentAnimatorStateInfo(0).normalizedTime.ToString("0.00") + string.Concat(new[] { anim.playing }.Where(c => c != null).Concat(anim.triggers).Concat(anim.bools.Where(b => b.Value).Select(b => b.Key)).Select(t => " " + t)));
        // Only world objects with a sprite or line get a position. Adding 0.0 turns a rounded -0
        // into 0, so the angle never prints as -0, and the scale shows only when x is not 1.
        if (o.GetComponent<SpriteRenderer>() != null || o.GetComponent<LineRenderer>() != null)
            parts.Add("at " + Pixels(o.transform.position) + " angle " + (Math.Round(o.transform.eulerAngles.z, 1) + 0.0) + (o.transform.localScale.x == 1 ? "" : " scale " + o.transform.localScale.x));
        if (parts.Count > 0) Console.WriteLine(o.name + ": " + string.Join(", ", parts));
        foreach (Transform child in o.transform) Show(child.gameObject);
    }

    static string Pixels(Vector3 p)
    {
        // For example, the ball at world (0, -6) maps to 0 * 100 + 540 and -6 * 100 + 960, printed
        // "540,360".
        Vector3 s = Camera.main.WorldToScreenPoint(p);
        return Math.Round(s.x) + "," + Math.Round(s.y);
    }

    static string Hex(Color c)
    {
        // Each channel from 0 to 1 becomes two hex digits in r, g, b, a order; grey's 0.5 gives
        // 127.5, which rounds to the even 128 and prints as 80.
        return "#" + string.Concat(new[] { c.r, c.g, c.b, c.a }.Select(v => ((int)Math.Round(v * 255)).ToString("X2")));
    }
}
