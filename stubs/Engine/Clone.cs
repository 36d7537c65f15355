// Stand-in for the game engine's Instantiate (clone a hierarchy, repoint inner references) and for
// what a scene file fills in (null serialized references get a named child or a blank asset):
// plain replacement so the project's code runs here.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    public static partial class Engine
    {
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<Type, FieldInfo[]> s_copyFields = new Dictionary<Type, FieldInfo[]>(), s_fillFields = new Dictionary<Type, FieldInfo[]>();

        internal static object Create(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        internal static T Instantiate<T>(T original, Transform parent, bool worldStays) where T : Object
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return (T)original.CloneAsset();
            if (src.IsTemplate) AutoFill(src);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var clone = CloneTree(src, map, pairs);
            foreach (var (s, d) in pairs)
            {
                // Unity's Instantiate copies only serialized fields (public or SerializeField), so
                // a private field keeps its constructor value there. This copies private fields
                // too.
                foreach (var f in CopyFields(s.GetType())) f.SetValue(d, CopyValue(f.GetValue(s), map, 0));
                if (s is Behaviour b) ((Behaviour)d).m_enabled = b.m_enabled;
            }
            clone.name = src.name + "(Clone)";
            var st = src.m_tr; var ct = clone.m_tr;
            s_roots.Add(clone);
            if (parent is null || worldStays) { ct.m_localPos = st.position; ct.m_localRot = st.rotation; ct.m_localScale = st.lossyScale; }
            if (parent is null) Awaken(clone); else ct.SetParent(parent, worldStays);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject s, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var d = new GameObject(s.name, false) { m_active = s.m_active };
            map[s] = d; map[s.m_tr] = d.m_tr;
            d.m_tr.CopyFrom(s.m_tr);
            foreach (var c in s.m_comps)
            {
                if (c is Transform || c.m_destroyed) continue;
                var n = (Component)Create(c.GetType());
                n.m_go = d; d.m_comps.Add(n);
                map[c] = n; pairs.Add((c, n));
            }
            foreach (var ch in s.m_tr.m_children)
            {
                var cd = CloneTree(ch.m_go, map, pairs);
                cd.m_tr.m_parent = d.m_tr; d.m_tr.m_children.Add(cd.m_tr);
            }
            return d;
        }

        static bool IsEngineBase(Type t) => t == null || t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object);

        // Every instance field below the engine's base classes, except [NonSerialized] ones (which keep
        // what the constructor gave them).
        static FieldInfo[] CopyFields(Type type)
        {
            if (s_copyFields.TryGetValue(type, out var r)) return r;
            var list = new List<FieldInfo>();
            for (var t = type; !IsEngineBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(Declared)) if ((f.Attributes & FieldAttributes.NotSerialized) == 0) list.Add(f);
            return s_copyFields[type] = list.ToArray();
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                case null: case string _: return v;
                case Delegate _: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                // Unity carries a UnityEvent's persistent listeners over to the clone. Here the
                // clone gets a new, empty event, so those listeners are lost.
                case UnityEventBase _: return Activator.CreateInstance(v.GetType());
            }
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum) return v;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) r.Add(CopyValue(e, map, depth + 1));
                return r;
            }
            if (depth < 8 && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"))
            {
                var r = RuntimeHelpers.GetUninitializedObject(t);
                for (var b = t; b != null && b != typeof(object) && b != typeof(ValueType); b = b.BaseType)
                    foreach (var f in b.GetFields(Declared)) f.SetValue(r, CopyValue(f.GetValue(v), map, depth + 1));
                return r;
            }
            // Unity does not serialize collections such as Dictionary or HashSet, so in Unity a
            // clone keeps whatever its constructor set. Here they are copied into new instances
            // through the type's copy constructor.
            if (!t.IsValueType && t.Namespace == "System.Collections.Generic")
                try { return Activator.CreateInstance(t, v); } catch (Exception) { }
            return v;
        }

        // ---- auto-fill: what a scene file fills in ----
        static FieldInfo[] FillFields(Type type)
        {
            if (s_fillFields.TryGetValue(type, out var r)) return r;
            var list = new List<FieldInfo>();
            for (var t = type; !IsEngineBase(t); t = t.BaseType)
                foreach (var f in t.GetFields(Declared))
                    if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsInitOnly && !f.FieldType.IsValueType && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        list.Add(f);
            return s_fillFields[type] = list.ToArray();
        }

        internal static void AutoFill(GameObject go)
        {
            var children = go.m_tr.m_children.ToArray();
            foreach (var c in go.m_comps.ToArray()) if (!(c is Transform)) Fill(c, new List<Type> { c.GetType() });
            foreach (var ch in children) AutoFill(ch.m_go);
        }

        static void Fill(Component c, List<Type> chain)
        {
            foreach (var f in FillFields(c.GetType()))
            {
                if (!(f.GetValue(c) is null)) continue;
                var ft = f.FieldType;
                object val = null;
                if (ft.IsAbstract || ft.ContainsGenericParameters) continue;
                if (ft == typeof(GameObject)) val = Child(c, f.Name);
                else if (typeof(Transform).IsAssignableFrom(ft)) val = Child(c, f.Name).m_tr;
                else if (typeof(Component).IsAssignableFrom(ft))
                {
                    if (chain.Contains(ft) || chain.Count >= 6) continue;
                    var go = Child(c, f.Name);
                    val = go.AddComponent(ft);
                    var sub = new List<Type>(chain) { ft };
                    foreach (var k in go.m_comps.ToArray()) if (!(k is Transform)) Fill(k, sub);
                }
                else if (typeof(Object).IsAssignableFrom(ft) && ft != typeof(Object)) { var o = (Object)Create(ft); o.name = f.Name; val = o; }
                else if (typeof(UnityEventBase).IsAssignableFrom(ft) || ft == typeof(AnimationCurve)) val = Activator.CreateInstance(ft);
                if (val != null) f.SetValue(c, val);
            }
        }

        static GameObject Child(Component owner, string name)
        {
            var go = new GameObject(name);
            go.m_tr.SetParent(owner.m_go.m_tr, false);
            return go;
        }
    }
}
