// Stand-in for the Unity engine (UnityEngine): the player loop. The host (the example, or a test)
// runs each frame with Host.Frame, pauses with Host.Pause and empties the scene with Host.Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();

        /// <summary>Runs one frame of the given length: Start, Update, coroutines, then due destroys.</summary>
        public static void Frame(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour mb in ActiveBehaviours())
            {
                if (!mb.started && Object.Alive(mb) && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            // Only Start and Update are sent in a frame. Unity's player loop also sends messages
            // such as FixedUpdate and LateUpdate, which this host never calls.
            foreach (MonoBehaviour mb in ActiveBehaviours())
            {
                if (mb.started && Object.Alive(mb) && mb.gameObject.activeInHierarchy) Call(mb, "Update");
            }
            // Newer coroutines resume first.
            foreach (Coroutine co in Enumerable.Reverse(_coroutines.ToList()))
            {
                if (co.finished) continue;
                if (!Object.Alive(co.owner) || !co.owner.gameObject.activeInHierarchy) co.finished = true;
                else if (co.ready()) Advance(co);
            }
            _coroutines.RemoveAll(c => c.finished);
            foreach (var due in _destroys.Where(d => d.Value <= Time.time + 1e-4f).ToList())
            {
                _destroys.Remove(due);
                DestroyNow(due.Key);
            }
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool pause)
        {
            foreach (MonoBehaviour mb in ActiveBehaviours()) Call(mb, "OnApplicationPause", pause);
        }

        /// <summary>Destroys every scene object and starts the clock again (between tests).</summary>
        public static void Reset()
        {
            foreach (Transform root in roots.ToList()) DestroyNow(root.gameObject);
            roots.Clear();
            _coroutines.Clear();
            _destroys.Clear();
            Assets.cache.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (Transform root in roots.ToList()) Walk(root.gameObject, list);
            return list;
        }

        private static void Walk(GameObject go, List<GameObject> list)
        {
            if (!go.activeSelf || go.destroyed) return;
            list.Add(go);
            foreach (Transform child in go.transform.children.ToList()) Walk(child.gameObject, list);
        }

        private static List<MonoBehaviour> ActiveBehaviours()
        {
            return ActiveObjects().SelectMany(go => go.components.OfType<MonoBehaviour>()).Where(mb => mb.awoken && Object.Alive(mb)).ToList();
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToList())
            {
                if (!(c is MonoBehaviour mb) || !Object.Alive(mb)) continue;
                if (active) Enable(mb);
                else if (mb.awoken) Call(mb, "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, active);
            }
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (Object.Alive(mb) && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        // Calls a script's message method by name; an exception is printed as Unity's console does.
        internal static void Call(MonoBehaviour mb, string method, object arg = null)
        {
            MethodInfo m = Find(mb.GetType(), method);
            if (m == null) return;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            try
            {
                m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                PrintException(e.InnerException);
            }
        }

        private static MethodInfo Find(Type type, string method)
        {
            string key = type.FullName + "." + method;
            if (_methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == method && m.GetParameters().Length <= 1);
            }
            _methods[key] = found;
            return found;
        }

        public static void PrintException(Exception e)
        {
            string[] frames = (e.StackTrace ?? string.Empty).Split('\n');
            // Only the first stack frame outside System is printed, while Unity's console shows
            // the whole stack trace.
            string where = frames.FirstOrDefault(f => !f.TrimStart().StartsWith("at System.")) ?? frames[0];
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + where.TrimEnd());
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Advance(co);
            if (!co.finished) _coroutines.Add(co);
            return co;
        }

        private static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    PrintException(e);
                    break;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                if (current is WWW www)
                {
                    if (www.isDone) continue;
                    co.ready = () => www.isDone;
                    return;
                }
                if (current is Coroutine other)
                {
                    co.ready = () => other.finished;
                    return;
                }
                if (current is WaitForSeconds wait)
                {
                    float until = Time.time + wait.seconds;
                    co.ready = () => Time.time >= until - 1e-4f;
                    return;
                }
                // Any other yielded value, including null, waits one frame. Unity's
                // WaitForEndOfFrame and WaitForFixedUpdate have their own timing there, but here
                // they too wait one frame.
                int frame = Time.frameCount + 1;
                co.ready = () => Time.frameCount >= frame;
                return;
            }
            co.finished = true;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (Object.Alive(obj)) _destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) ActivationChanged(go, false);
                go.transform.Detach();
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            foreach (Transform child in go.transform.children.ToList()) MarkDestroyed(child.gameObject);
        }
    }
}
