// Stand-in for the Unity engine (UnityEngine): objects, the scene tree and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        internal static bool Alive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            return Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return Alive(o);
        }

        public override bool Equals(object other)
        {
            // This is plain reference equality, so a destroyed object is not Equals(null) here.
            // Unity's Equals treats a destroyed object as null, as its == does.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Host.ScheduleDestroy(obj, t);
        }

        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            // Only a GameObject or a Component can be copied here; any other Object ends in a
            // NullReferenceException. Unity also clones other objects, such as materials.
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = GameObject.CloneTree(source, map, true);
            foreach (Object o in map.Values)
            {
                if (o is Component c) c.RemapReferences(map);
            }
            copy.transform.Attach(parent, false);
            return (T)map[original];
        }

        public static T FindObjectOfType<T>() where T : class
        {
            foreach (GameObject go in Host.ActiveObjects())
            {
                T found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// This does nothing here. Unity moves the object to a scene that survives scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool _active = true;
        internal bool isAsset;

        public Transform transform { get; private set; }

        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            if (!asset) Host.roots.Add(transform);
        }

        public bool activeSelf { get { return _active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!_active || destroyed) return false;
                Transform parent = transform.parent;
                return parent == null ? !isAsset && Host.roots.Contains(transform) : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_active == value) return;
            bool was = activeInHierarchy;
            _active = value;
            if (was != activeInHierarchy) Host.ActivationChanged(this, !was);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split(new[] { '/' }, 2);
                foreach (Transform root in Host.roots.ToList())
                {
                    if (root.name != parts[0]) continue;
                    Transform t = root.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return Host.ActiveObjects().FirstOrDefault(go => go.name == name);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy) Host.Enable(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.Where(Alive).OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.Where(Alive).FirstOrDefault(type.IsInstanceOfType);
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy && !(go.isAsset && go.activeSelf)) return;
            found.AddRange(go.components.Where(Alive).OfType<T>());
            foreach (Transform child in go.transform.children.ToList()) Collect(child.gameObject, found);
        }

        // Calls the method on every script of this object, as Unity's SendMessage does.
        public void SendMessage(string methodName, object value = null)
        {
            // A name that no script defines is ignored silently here. Unity's default,
            // SendMessageOptions.RequireReceiver, logs an error when no receiver is found.
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().Where(Alive).ToList())
            {
                Host.Call(mb, methodName, value);
            }
        }

        internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, bool root)
        {
            GameObject copy = new GameObject(root ? source.name + "(Clone)" : source.name, true);
            copy._active = source._active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyLocal(source.transform);
            foreach (Component c in source.components.Where(Alive))
            {
                if (c is Transform) continue;
                Component clone = c.CloneFor(copy);
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children.Where(Alive))
            {
                GameObject childCopy = CloneTree(child.gameObject, map, false);
                childCopy.transform.Attach(copy.transform, false);
            }
            copy.isAsset = false;
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        // Arguments that follow the component's type name on a placeholder prefab line.
        internal virtual void Configure(string[] args)
        {
        }

        internal virtual Component CloneFor(GameObject owner)
        {
            // The clone copies every field, private and non-serialized ones too, and shares any
            // lists or arrays with the original. Unity's Instantiate copies only serialized data
            // and gives serialized lists and arrays their own copies.
            Component clone = (Component)MemberwiseClone();
            clone.gameObject = owner;
            return clone;
        }

        internal void RemapReferences(Dictionary<Object, Object> map)
        {
            for (Type t = GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (var field in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                {
                    // Only fields that hold an Object directly are pointed at the copy, so
                    // references inside lists or arrays still point at the original. Unity remaps
                    // those as well.
                    if (field.GetValue(this) is Object o && map.TryGetValue(o, out Object mapped)) field.SetValue(this, mapped);
                }
            }
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        internal override Component CloneFor(GameObject owner)
        {
            MonoBehaviour clone = (MonoBehaviour)base.CloneFor(owner);
            clone.awoken = false;
            clone.started = false;
            return clone;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The routine starts even on an inactive object, and Host.Frame ends it at the next
            // frame. Unity refuses to start a coroutine on an inactive object and logs an error.
            return Host.StartCoroutine(this, routine);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> ready;
        internal bool finished;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 _localPosition;
        /// <summary>
        /// Rotation is kept as Euler angles, each wrapped into [0, 360), with values within 0.0001
        /// of 360 turned into 0. Unity keeps a quaternion instead.
        /// </summary>
        private Vector3 _localEulerAngles;
        private Vector3 _localScale = Vector3.one;

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }

        public Vector3 localEulerAngles
        {
            get { return _localEulerAngles; }
            set { _localEulerAngles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(_localEulerAngles); }
            set { localEulerAngles = value.eulerAngles; }
        }

        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }

        public Vector3 lossyScale
        {
            get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        public int childCount { get { return children.Count; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(rotation) * (point - position);
            Vector3 s = lossyScale;
            return new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localEulerAngles = _localEulerAngles + new Vector3(xAngle, yAngle, zAngle);
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            Attach(newParent, true);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = _parent == null ? Vector3.one : _parent.lossyScale;
                _localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
        }

        internal void Attach(Transform newParent, bool wasInScene)
        {
            GameObject go = gameObject;
            bool was = wasInScene && go.activeInHierarchy;
            if (_parent != null) _parent.children.Remove(this);
            Host.roots.Remove(this);
            _parent = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!go.isAsset) Host.roots.Add(this);
            if (was != go.activeInHierarchy) Host.ActivationChanged(go, !was);
        }

        internal void CopyLocal(Transform source)
        {
            _localPosition = source._localPosition;
            _localEulerAngles = source._localEulerAngles;
            _localScale = source._localScale;
        }

        internal void Detach()
        {
            if (_parent != null) _parent.children.Remove(this);
            Host.roots.Remove(this);
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.children.FirstOrDefault(c => Alive(c) && c.name == part);
                if (current == null) return null;
            }
            return current;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetAsLastSibling()
        {
            List<Transform> list = _parent != null ? _parent.children : Host.roots;
            list.Remove(this);
            list.Add(this);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }

        private static float Wrap(float angle)
        {
            angle %= 360f;
            if (angle < 0) angle += 360f;
            return angle >= 359.9999f ? 0 : angle;
        }
    }

    // Every object carries a RectTransform here; anchoredPosition is the local x and y.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
