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
        internal virtual bool IsAlive => !destroyed;

        static bool Dead(Object o) => (object)o == null || !o.IsAlive;

        public static implicit operator bool(Object exists) => !Dead(exists);
        public static bool operator ==(Object a, Object b)
        {
            bool an = Dead(a), bn = Dead(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && Dead(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => $"{name} ({GetType().Name})";

        public static void Destroy(Object obj) => EngineHost.DestroyObject(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null)
            {
                go.transform.root.gameObject.keep = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineHost.AllObjects(false))
            {
                foreach (Component c in go.components)
                {
                    if (c is T t) return t;
                }
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is GameObject go)
            {
                return (T)(Object)Clone(go, parent, out _);
            }
            if (original is Component c)
            {
                Clone(c.gameObject, parent, out var map);
                return (T)map[c];
            }
            Object copy = (Object)original.MemberwiseClone();
            copy.destroyed = false;
            return (T)copy;
        }

        /// <summary>Deep copy of a tree: objects, components and their serialized fields; references inside the tree point at the copy.</summary>
        static GameObject Clone(GameObject src, Transform parent, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject root = CopyTree(src, map, pairs);
            root.name = src.name + "(Clone)";
            foreach (var (s, d) in pairs)
            {
                CopyFields(s, d, s.GetType(), map);
            }
            if (parent != null)
            {
                root.transform.SetParent(parent, false);
                root.asset = false;
            }
            else
            {
                root.asset = false;
                EngineHost.roots.Add(root);
                if (root.activeInHierarchy) EngineHost.Activate(root);
            }
            return root;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var dst = new GameObject(src.name, true) { active = src.activeSelf };
            map[src] = dst;
            foreach (Component c in src.components)
            {
                Component d = c is Transform ? dst.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform))
                {
                    d.go = dst;
                    dst.components.Add(d);
                }
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject copy = CopyTree(child.gameObject, map, pairs);
                copy.transform.SetParent(dst.transform, false);
                copy.asset = false;
            }
            return dst;
        }

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        /// <summary>Unity's serializable field types: plain values, engine objects and events, lists of them, [Serializable] types of the project.</summary>
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.Assembly != typeof(object).Assembly && !t.IsAbstract && !t.IsGenericType && (t.Attributes & TypeAttributes.Serializable) != 0;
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
                case Events.UnityEventBase e:
                    return e.Copy(o => map.TryGetValue(o, out var m) ? m : o);
                case string _:
                    return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) list.Add(CopyValue(x, map));
                    return list;
            }
            Type type = v.GetType();
            if (type.IsClass && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object copy = Activator.CreateInstance(type);
                CopyFields(v, copy, type, map);
                return copy;
            }
            return v;
        }
    }
}
