// Stand-ins for Unity's UI (Image, Button with its click event), TextMeshPro's text and the
// SceneManager. A button's click runs the listeners that the scene wired to it; a scene load
// runs the builder that the player program registers for that build index.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) { listeners.Add(call); }
        public void Invoke() { foreach (var call in listeners) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public readonly Events.UnityEvent onClick = new Events.UnityEvent();
        public Image image { get { return GetComponent<Image>(); } }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>For the player program: builds the scene of a build index and returns its name.</summary>
        public static Func<int, string> builder;
        static Scene active;
        internal static int? pending;

        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(int sceneBuildIndex) { pending = sceneBuildIndex; }

        internal static void Build(int index)
        {
            active = new Scene { buildIndex = index, name = "" };
            active.name = builder(index);
        }
    }
}
