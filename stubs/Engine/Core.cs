// Stand-in for the game engine's object model (UnityEngine Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform and the inspector attributes): plain replacement so the
// project's code runs here. The frame loop behind it is in Loop.cs, Instantiate and auto-fill in Clone.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_destroyed;
        string m_name = "";
        public virtual string name { get => m_name; set => m_name = value; }

        // Like the engine: a destroyed object compares equal to null and converts to false.
        public static implicit operator bool(Object o) => !(o is null) && !o.m_destroyed;
        public static bool operator ==(Object a, Object b)
        {
            if (a is null) return b is null || b.m_destroyed;
            if (b is null) return a.m_destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o) || (o is null && m_destroyed);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Unity's version gives the full type name, as in "Cube (UnityEngine.GameObject)". This
        /// one drops the namespace.
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";
        internal Object CloneAsset() { var o = (Object)MemberwiseClone(); o.m_name += "(Clone)"; return o; }

        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
            => Engine.Instantiate(original, parent, instantiateInWorldSpace);
        public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Unity applies DontDestroyOnLoad only to root objects and only warns for a child.
            // This stub marks the child's root, so the whole hierarchy is kept.
            if (go != null) go.m_tr.root.m_go.m_dontDestroy = true;
        }
        public static T FindObjectOfType<T>() where T : Object { var a = FindObjectsOfType<T>(); return a.Length > 0 ? a[0] : null; }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var r in Engine.s_roots.ToArray()) r.Collect(list, false);
            return list.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_comps = new List<Component>();
        internal readonly Transform m_tr;
        internal bool m_active = true, m_templateRoot, m_dontDestroy;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool sceneRoot)
        {
            this.name = name;
            m_tr = new RectTransform { m_go = this };
            m_comps.Add(m_tr);
            if (sceneRoot) Engine.s_roots.Add(this);
        }

        public Transform transform => m_tr;
        public GameObject gameObject => this;
        public bool activeSelf => m_active;
        public bool activeInHierarchy => m_active && (m_tr.m_parent == null || m_tr.m_parent.m_go.activeInHierarchy);
        internal bool IsTemplate => m_tr.root.m_go.m_templateRoot;

        public void SetActive(bool value)
        {
            if (m_active == value) return;
            m_active = value;
            if (value) Engine.Awaken(this); else Engine.StopInactiveCoroutines();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return m_tr;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (t != null && !t.IsAbstract && GetComponent(t) == null) AddComponent(t);
            var c = (Component)Engine.Create(type);
            c.m_go = this;
            m_comps.Add(c);
            Engine.Awaken(this);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_comps) if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }
        internal void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!m_active && !includeInactive) return;
            foreach (var c in m_comps) if (!c.m_destroyed && c is T t) list.Add(t);
            foreach (var ch in m_tr.m_children) ch.m_go.Collect(list, includeInactive);
        }
    }

    public class Component : Object
    {
        internal GameObject m_go;
        public GameObject gameObject => m_go;
        public Transform transform => m_go?.m_tr;
        public override string name { get => m_go?.name; set => m_go.name = value; }
        public T GetComponent<T>() => m_go.GetComponent<T>();
        public Component GetComponent(Type type) => m_go.GetComponent(type);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        /// <summary>
        /// In Unity, setting enabled also calls OnEnable or OnDisable. This stub only sets the
        /// flag.
        /// </summary>
        public bool enabled { get => m_enabled; set => m_enabled = value; }
        public bool isActiveAndEnabled => m_enabled && m_go != null && m_go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName)
            => Engine.StartCoroutine(this, (IEnumerator)Engine.Method(GetType(), methodName)?.Invoke(this, null), methodName);
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(c => c.m_owner == this && c.m_name == methodName);
        public void Invoke(string methodName, float time) => Engine.s_invokes.Add(new Engine.Invocation { m_owner = this, m_name = methodName, m_at = Engine.s_time + time, m_frame = Engine.s_frame });
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPos, m_localScale = Vector3.one;
        internal Quaternion m_localRot = Quaternion.identity;

        public Transform parent { get => m_parent; set => SetParent(value); }
        public Transform root => m_parent == null ? this : m_parent.root;
        public int childCount => m_children.Count;
        public Transform GetChild(int index) => m_children[index];
        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.m_children.Find(c => c.m_go.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (!(p is null) && ReferenceEquals(p, m_parent)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            Detach();
            m_parent = p;
            if (p is null) Engine.s_roots.Add(m_go); else p.m_children.Add(this);
            m_go.m_templateRoot = false;
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                var ps = p is null ? Vector3.one : p.lossyScale;
                m_localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            Engine.Awaken(m_go);
        }
        internal void Detach()
        {
            if (m_parent != null) m_parent.m_children.Remove(this);
            else { Engine.s_roots.Remove(m_go); Engine.s_templates.Remove(m_go); }
            m_parent = null;
        }

        public Vector3 localPosition { get => m_localPos; set => m_localPos = value; }
        public Vector3 localScale { get => m_localScale; set => m_localScale = value; }
        /// <summary>
        /// In Unity, lossyScale is a public read-only property. Here it is internal, so project
        /// code cannot read it.
        /// </summary>
        internal Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);
        public Vector3 position
        {
            get => m_parent == null ? m_localPos : m_parent.position + m_parent.rotation * Vector3.Scale(m_parent.lossyScale, m_localPos);
            set
            {
                if (m_parent == null) { m_localPos = value; return; }
                var v = Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position);
                var s = m_parent.lossyScale;
                m_localPos = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
            }
        }
        public Quaternion rotation
        {
            get => m_parent == null ? m_localRot : m_parent.rotation * m_localRot;
            set => m_localRot = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }
        public void Translate(Vector3 translation) => position += rotation * translation;
        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        internal virtual void CopyFrom(Transform t) { m_localPos = t.m_localPos; m_localScale = t.m_localScale; m_localRot = t.m_localRot; }
    }

    // Every GameObject here carries a RectTransform, so UI and plain objects need no distinction.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition
        {
            get => new Vector2(m_localPos.x, m_localPos.y);
            set => m_localPos = new Vector3(value.x, value.y, m_localPos.z);
        }
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            if (t is RectTransform r) { sizeDelta = r.sizeDelta; anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }
}
