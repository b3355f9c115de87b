// Stand-in for the Unity engine: UnityEngine.Object (null rule, Instantiate, Destroy, DontDestroyOnLoad).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

#pragma warning disable SYSLIB0050 // the field and type flags of Unity's serialization rule

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>A destroyed object is "null" as in Unity.</summary>
        static bool Dead(Object o) => (object)o == null || o.destroyed;

        public static implicit operator bool(Object exists) => !Dead(exists);
        public static bool operator ==(Object a, Object b)
        {
            bool an = Dead(a), bn = Dead(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && Dead(this);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(GameObject obj) => EngineHost.DestroyObject(obj);

        /// <summary>The object's whole tree survives scene loads.</summary>
        public static void DontDestroyOnLoad(GameObject target) => target.transform.root.gameObject.keep = true;

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineHost.AllObjects())
            {
                foreach (Component c in go.components)
                {
                    if (c is T t) return t;
                }
            }
            return null;
        }

        /// <summary>Deep copy of a tree: objects, components and their serialized fields; references inside the tree point at the copy.</summary>
        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject root = CopyTree(original, map, pairs);
            root.name = original.name + "(Clone)";
            foreach (var (s, d) in pairs)
            {
                CopyFields(s, d, s.GetType(), map);
            }
            if (parent != null) root.transform.SetParent(parent, false);
            else
            {
                root.asset = false;
                EngineHost.roots.Add(root);
                EngineHost.Activate(root);
            }
            return root;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var dst = new GameObject(src.name, true) { active = src.activeSelf };
            map[src] = dst;
            foreach (Component c in src.components)
            {
                Component d = c is Transform ? dst.transform : dst.AddComponent(c.GetType());
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject copy = CopyTree(child.gameObject, map, pairs);
                copy.transform.SetParent(dst.transform, false);
            }
            return dst;
        }

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        /// <summary>Unity's serializable field types: plain values, engine objects and events, lists of them, [Serializable] value types.</summary>
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEvent).IsAssignableFrom(t)) return true;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsValueType && t.Assembly != typeof(object).Assembly && (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f) && Serializable(f.FieldType))
                    {
                        f.SetValue(dst, CopyValue(f.GetValue(src), map));
                    }
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var c) ? c : o;
                case Events.UnityEvent e:
                    return e.Copy(o => map.TryGetValue(o, out var m) ? m : o);
                case IList l:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) list.Add(CopyValue(x, map));
                    return list;
            }
            return v;
        }
    }
}
