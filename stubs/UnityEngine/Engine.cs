// Stand-in for Unity's player loop (UnityEngine): the scene's roots, Awake/Start/Update/FixedUpdate
// and OnDestroy by name, coroutines, deferred destroys, Time and Input. Host (at the end) is the
// host's side: it runs frames and feeds taps and keys, for the start program and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int yieldFrame;
        internal float resumeAt;
        internal bool done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
    }

    public static class Time
    {
        /// <summary>
        /// Always 1/60 of a second in this stub, because every frame advances Time.time by that
        /// fixed step; in Unity deltaTime is the measured length of the previous frame.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseDown;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Only button 0 is ever reported, and only during the frame after Host.Tap or Host.Hold
        /// set the flag; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        /// <summary>
        /// Always zero in this stub, whereas Unity returns the device's accelerometer reading.
        /// </summary>
        public static Vector3 acceleration => Vector3.zero;
    }

    /// <summary>
    /// Only four keys exist here, numbered 0 to 3 in declaration order, so casting them to int
    /// gives values unlike Unity's KeyCode numbers.
    /// </summary>
    public enum KeyCode { None, Delete, Q, Escape }

    internal static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (var r in roots.ToList())
                foreach (var g in Subtree(r)) yield return g;
        }

        static IEnumerable<GameObject> Subtree(GameObject g)
        {
            yield return g;
            foreach (var c in g.transform.children.ToList())
                foreach (var d in Subtree(c.gameObject)) yield return d;
        }

        public static HashSet<GameObject> ActiveSet(GameObject g) => new HashSet<GameObject>(Subtree(g).Where(o => o.activeInHierarchy));

        /// <summary>
        /// Objects that become active get Awake only, and objects that become inactive just lose
        /// their coroutines; unlike Unity, no OnEnable or OnDisable message is sent here or
        /// anywhere else in this stub.
        /// </summary>
        public static void ActivationChanged(GameObject g, HashSet<GameObject> before)
        {
            foreach (var o in Subtree(g).ToList())
            {
                bool now = o.activeInHierarchy;
                if (now && !before.Contains(o))
                    foreach (var c in o.components.ToList()) Awaken(c);
                else if (!now && before.Contains(o))
                    coroutines.RemoveAll(co => co.owner.gameObject == o);
            }
        }

        public static void Awaken(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Send(c, "Awake");
        }

        /// <summary>Calls a message method found by name, with the arguments when it takes them.</summary>
        public static object Send(Component c, string name, params object[] args)
        {
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out var found))
            {
                var list = new List<MethodInfo>();
                for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
                methods[key] = found = list.ToArray();
            }
            var method = found.FirstOrDefault(m => m.GetParameters().Length == args.Length) ?? found.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (method == null) return null;
            try
            {
                return method.Invoke(c, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        public static void SendToAll(string name, params object[] args)
        {
            foreach (var c in LiveComponents().ToList()) Send(c, name, args);
        }

        static IEnumerable<Component> LiveComponents() =>
            AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.ToList()).Where(IsLive);

        public static void Frame()
        {
            Time.frameCount++;
            Time.time += FrameTime;
            foreach (var c in LiveComponents().Where(c => c.awoken && !c.started).ToList())
            {
                if (!IsLive(c)) continue;
                c.started = true;
                if (Send(c, "Start") is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            // FixedUpdate runs exactly once per frame, just before the physics step; Unity runs it
            // on its own fixed timestep, which can be zero or several times per frame.
            foreach (var c in LiveComponents().Where(c => c.started).ToList()) if (IsLive(c)) Send(c, "FixedUpdate");
            Physics2D.Step(FrameTime);
            foreach (var c in LiveComponents().Where(c => c.started).ToList()) if (IsLive(c)) Send(c, "Update");
            FrameTick?.Invoke(FrameTime);
            RunCoroutines(false);
            FlushDestroys();
            RunCoroutines(true);
            Input.keysDown.Clear();
            Input.mouseDown = false;
        }

        /// <summary>Tweens and other engine-side timers hook here; they run after Update.</summary>
        internal static event Action<float> FrameTick;

        static bool IsLive(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && !(c is Behaviour b && !b.enabled);

        public static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); break; }
                if (!moved) { co.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = top.Current;
                co.yieldFrame = Time.frameCount;
                if (co.wait is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || co.yieldFrame >= Time.frameCount) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.time >= co.resumeAt - 1e-4f;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
                if (coroutines.Contains(co) && !co.owner.destroyed && Ready(co, endOfFrame)) Step(co);
        }

        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void FlushDestroys()
        {
            foreach (var obj in toDestroy.ToList())
            {
                if (obj is GameObject g)
                {
                    var t = g.transform;
                    if (t._parent != null) t._parent.children.Remove(t);
                    else roots.Remove(g);
                    foreach (var o in Subtree(g).ToList()) Kill(o);
                }
                else if (obj is Component c && !(c is Transform))
                {
                    if (c.awoken) Send(c, "OnDestroy");
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                    coroutines.RemoveAll(co => co.owner == c);
                }
            }
            toDestroy.Clear();
        }

        static void Kill(GameObject o)
        {
            foreach (var c in o.components.ToList()) if (c.awoken) Send(c, "OnDestroy");
            o.destroyed = true;
            foreach (var c in o.components) c.destroyed = true;
            coroutines.RemoveAll(co => co.owner.gameObject == o);
        }
    }
}

namespace StubHost
{
    using UnityEngine;

    /// <summary>The host's part: runs frames and delivers input, as the player program and tests need.</summary>
    public static class Host
    {
        public static bool QuitRequested { get; internal set; }

        public static void Frame() => Engine.Frame();
        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Round(seconds / Engine.FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Engine.Frame();
        }

        public static void Tap(GameObject go)
        {
            var data = new PointerEventData(null);
            Send<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
            Send<IPointerExitHandler>(go, h => h.OnPointerExit(data));
            Input.mouseDown = true;
        }

        public static void Hold(GameObject go)
        {
            var data = new PointerEventData(null);
            Send<IPointerEnterHandler>(go, h => h.OnPointerEnter(data));
            Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Input.mouseDown = true;
        }

        public static void Release(GameObject go)
        {
            var data = new PointerEventData(null);
            Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
            Send<IPointerExitHandler>(go, h => h.OnPointerExit(data));
        }

        /// <summary>Begins a drag, moves the nearest ScrollRect's normalized position by dx, ends it.</summary>
        public static void Drag(GameObject go, float dx)
        {
            var data = new PointerEventData(null);
            Send<IBeginDragHandler>(go, h => h.OnBeginDrag(data));
            for (var t = go.transform; t != null; t = t.parent)
            {
                var rect = t.GetComponent<UnityEngine.UI.ScrollRect>();
                if (rect != null) { rect.horizontalNormalizedPosition += dx; break; }
            }
            Send<IEndDragHandler>(go, h => h.OnEndDrag(data));
        }

        public static void Key(KeyCode key) => Input.keysDown.Add(key);

        public static void Type(GameObject go, string text) => go.GetComponent<UnityEngine.UI.InputField>().text = text;

        public static void Focus() => Engine.SendToAll("OnApplicationFocus", true);

        public static void Quit() => Application.Quit();

        /// <summary>Sends to every enabled handler on the nearest object, from go up its parents, that has one.</summary>
        static void Send<T>(GameObject go, Action<T> call) where T : IEventSystemHandler
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.components.Where(c => c is T && !(c is Behaviour b && !b.isActiveAndEnabled)).Cast<T>().ToList();
                if (handlers.Count == 0) continue;
                foreach (var h in handlers) h.OnEventSafe(call);
                return;
            }
        }

        static void OnEventSafe<T>(this T handler, Action<T> call)
        {
            try { call(handler); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>The active objects under go, one a line and indented, with their texts; objects moved off screen are left out.</summary>
        public static string Describe(GameObject go)
        {
            var sb = new System.Text.StringBuilder();
            Describe(go.transform, 0, sb);
            return sb.ToString();
        }

        static void Describe(Transform t, int depth, System.Text.StringBuilder sb)
        {
            var p = t.position;
            if (!t.gameObject.activeInHierarchy || Math.Abs(p.x) > 2 * Screen.width || Math.Abs(p.y) > 2 * Screen.height) return;
            sb.Append(new string(' ', depth * 2)).Append(t.gameObject.name);
            var text = t.GetComponent<UnityEngine.UI.Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) sb.Append(" \"").Append(text.text.Replace("\n", " ")).Append('"');
            var image = t.GetComponent<UnityEngine.UI.Image>();
            if (image != null && image.sprite != null) sb.Append(" [").Append(image.sprite.name).Append(']');
            sb.AppendLine();
            foreach (Transform c in t) Describe(c, depth + 1, sb);
        }
    }
}
