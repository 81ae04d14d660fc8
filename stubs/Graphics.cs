// Stand-in for Unity's renderer, animation, camera and audio components (Sprite, SpriteRenderer,
// LineRenderer, Animator, Camera, AudioSource). Nothing is drawn or heard: they hold what the
// screen would show, and a sound prints one line when it plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Behaviour
    {
        Vector3[] points = new Vector3[2];
        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        public readonly HashSet<string> triggers = new HashSet<string>();
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float clipLength = 1;
        readonly Dictionary<string, (float length, string message)> clips = new Dictionary<string, (float, string)>();
        public string playing { get; private set; }
        float clipTime;
        internal float time;
        bool wasOff = true;

        /// <summary>For a scene: the trigger starts a clip of that length, whose end sends the message to this object.</summary>
        public void AddClip(string trigger, float length, string message = null) { clips[trigger] = (length, message); }

        public void SetTrigger(string name)
        {
            if (!clips.ContainsKey(name)) triggers.Add(name);
            else if (playing != name) { playing = name; clipTime = 0; }
        }

        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void Rebind() { time = 0; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { normalizedTime = isActiveAndEnabled ? time / clipLength : 0 }; }

        internal void Tick(float dt)
        {
            if (!isActiveAndEnabled) { wasOff = true; return; }
            if (wasOff) { time = 0; wasOff = false; }
            time += dt;
            if (playing == null || (clipTime += dt) < clips[playing].length) return;
            string message = clips[playing].message;
            playing = null;
            if (message != null) Engine.Send(gameObject, message, null);
        }
    }

    /// <summary>An orthographic camera looking along +z from z = -10 at the middle of the world.</summary>
    public class Camera : Behaviour
    {
        public static Camera main;
        public int pixelWidth = 1080, pixelHeight = 1920;
        public float pixelsPerUnit = 100;

        public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x * pixelsPerUnit + pixelWidth / 2f, p.y * pixelsPerUnit + pixelHeight / 2f, p.z); }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3((p.x - pixelWidth / 2f) / pixelsPerUnit, (p.y - pixelHeight / 2f) / pixelsPerUnit, p.z); }
        public Ray ScreenPointToRay(Vector3 p) { Vector3 w = ScreenToWorldPoint(p); return new Ray(new Vector3(w.x, w.y, -10), Vector3.forward); }
    }

    public class AudioSource : Behaviour
    {
        public bool mute, loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = loop;
            if (!mute) Console.WriteLine("sound: " + name);
        }
    }
}
