// Stand-in for the Unity player's loop: Awake, Start, Update at 60 frames a second, FixedUpdate
// and physics every 0.02 s, Invoke, animators, Destroy at the end of a frame, scene loads at the
// start of the next one, and OnMouseDown for a press over a collider.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frame = 1 / 60f, fixedStep = 0.02f;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly HashSet<GameObject> doomed = new HashSet<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static float fixedTime;

        public static List<T> Live<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        static List<MonoBehaviour> Scripts() { return Live<MonoBehaviour>(); }

        public static void Frame()
        {
            if (SceneManager.pending is int index)
            {
                SceneManager.pending = null;
                foreach (var o in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) Remove(o);
                SceneManager.Build(index);
            }
            Time.time += frame;
            foreach (var b in Scripts().Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake", null); }
            foreach (var b in Scripts().Where(b => !b.started && b.enabled)) { b.started = true; Call(b, "Start", null); }
            while (fixedTime + fixedStep <= Time.time + 1e-4f)
            {
                fixedTime += fixedStep;
                Time.deltaTime = fixedStep;
                foreach (var b in Scripts().Where(b => b.enabled)) Call(b, "FixedUpdate", null);
                Physics2D.Step(fixedStep);
            }
            Time.deltaTime = frame;
            // Only the frame the button goes down sends OnMouseDown; Unity's OnMouseDrag,
            // OnMouseUp and the other pointer messages are never sent in this stub.
            if (Input.GetMouseButtonDown(0) && Pressed() is GameObject target) Send(target, "OnMouseDown", null);
            foreach (var b in Scripts().Where(b => b.enabled && b.started)) Call(b, "Update", null);
            foreach (var due in invokes.Where(i => i.at <= Time.time + 1e-4f).ToList())
            {
                invokes.Remove(due);
                if (!due.target.destroyed) Call(due.target, due.method, null);
            }
            foreach (var animator in objects.SelectMany(o => o.components.OfType<Animator>()).ToList()) animator.Tick(frame);
            foreach (var o in doomed.ToList()) Remove(o);
            doomed.Clear();
            Input.EndFrame();
        }

        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / frame); i++) Frame();
        }

        /// <summary>The object under the pointer nearest the camera, 2D collider or 3D box.</summary>
        static GameObject Pressed()
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            var under = Physics2D.RaycastAll(ray.origin, Vector2.zero, 0).Select(h => h.transform).ToList();
            if (Physics.Raycast(ray, out RaycastHit hit, 100)) under.Add(hit.transform);
            return under.OrderBy(t => t.position.z).FirstOrDefault()?.gameObject;
        }

        /// <summary>
        /// Components without the method are skipped silently, unlike Unity's SendMessage, which by
        /// default logs an error when no component has a receiver.
        /// </summary>
        public static void Send(GameObject target, string message, object argument)
        {
            if (target.destroyed) return;
            foreach (var b in target.components.OfType<MonoBehaviour>().ToList()) Call(b, message, argument);
        }

        static void Call(MonoBehaviour b, string name, object argument)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try { method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { argument }); }
            catch (TargetInvocationException e) { Console.WriteLine("exception: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + b.GetType().Name + "." + name); }
        }

        internal static void Destroy(GameObject o) { doomed.Add(o); }

        static void Remove(GameObject o)
        {
            foreach (Transform child in o.transform.children.ToList()) Remove(child.gameObject);
            if (o.destroyed) return;
            foreach (var b in o.components.OfType<MonoBehaviour>().Where(b => b.awoken)) Call(b, "OnDestroy", null);
            foreach (var c in o.components) c.destroyed = true;
            o.destroyed = true;
            o.transform.parent = null;
            objects.Remove(o);
        }
    }
}
