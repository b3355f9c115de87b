// Stand-in for the Unity engine: reads the plain-text prefab placeholders (<path>.prefab under Resources) into prefab assets.
//
// Format (one object per line, 2 spaces of indentation per level, the first line is the root; '#' starts a comment line):
//   PlayUI : WordBoundPlayViewController, CanvasGroup       name, then ':' and the components (simple type names, or full
//     Top : RectTransform                                    names where a simple name is ambiguous); every object has a
//       HintBtn : Button, Image, HintBtnController           RectTransform as its transform.
//         @onClick HintBtnController.OnClick                 '@' lines belong to the object of the nearest shallower line:
//         Count : Text                                       @onClick T.M = a persistent click listener of its Button calling
//           @text 3                                          the parameterless method M of the T on the object or its nearest
//     @inactive                                              ancestor; @text = the text of its Text/TextMeshProUGUI;
//   @WordBoundPlayViewController.inputWindow = Top/Input     @inactive = it starts inactive.
//   @InputWindowController.inputPrefab = prefab UIPrefabs/PlayUI/InputItem
// @T.field = value sets a field or property of the T on the line's object (at indent 0: on the first object of the tree,
// root first, carrying a T). The value: "prefab <path>" = a prefab from Resources (or its component of the field's type),
// a path under the root ("Top/Input", the object or its component of the field's type), else a plain int/float/bool/
// string/enum name. For a List field each line adds one item.
// Auto-fill: afterwards every serialized field (public or [SerializeField]) of a Component type that is still null gets a
// child named after the field carrying a fresh component of that type, filled the same way (3 levels deep); a null
// GameObject field gets a child GameObject. Lists stay empty; other values keep their initialisers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class PrefabReader
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static Dictionary<string, List<Type>> componentTypes;

        public static GameObject Read(string file)
        {
            string source = Path.GetFileName(file);
            GameObject root = null;
            var stack = new List<GameObject>();
            var later = new List<(GameObject obj, string line)>();
            var inactive = new List<GameObject>();
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.TrimEnd();
                string text = line.TrimStart();
                if (text.Length == 0 || text.StartsWith("#")) continue;
                int depth = (line.Length - text.Length) / 2;
                if (text.StartsWith("@"))
                {
                    GameObject owner = depth == 0 ? null : stack[Math.Clamp(depth, 1, stack.Count) - 1];
                    if (text == "@inactive") inactive.Add(owner);
                    else later.Add((owner, text));
                    continue;
                }
                int colon = text.IndexOf(':');
                var go = new GameObject((colon < 0 ? text : text.Substring(0, colon)).Trim(), true);
                if (root == null) root = go;
                else go.transform.SetParent(stack[Math.Clamp(depth, 1, stack.Count) - 1].transform, false);
                stack.RemoveRange(Math.Min(depth, stack.Count), stack.Count - Math.Min(depth, stack.Count));
                stack.Add(go);
                if (colon < 0) continue;
                foreach (string typeName in text.Substring(colon + 1).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
                {
                    Type type = ComponentType(typeName);
                    if (type == null) Debug.LogError($"{source}: no component type {typeName}");
                    else if (go.GetComponent(type) == null) go.AddComponent(type);
                }
            }
            foreach (var (obj, line) in later)
            {
                try
                {
                    Apply(root, obj, line);
                }
                catch (Exception e)
                {
                    Debug.LogError($"{source}: {line}: {e.Message}");
                }
            }
            Fill(root, 0);
            foreach (GameObject go in inactive) (go ?? root).active = false;
            return root;
        }

        static void Apply(GameObject root, GameObject obj, string line)
        {
            int space = line.IndexOf(' ');
            string word = space < 0 ? line : line.Substring(0, space), rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            if (word == "@text")
            {
                UI.Text label = obj.GetComponent<UI.Text>();
                if (label != null) label.text = rest;
                else obj.GetComponent<TMPro.TextMeshProUGUI>().text = rest;
                return;
            }
            if (word == "@onClick")
            {
                int dot = rest.LastIndexOf('.');
                Type type = ComponentType(rest.Substring(0, dot));
                Component target = null;
                for (Transform t = obj.transform; target == null; t = t.parentT) target = t.gameObject.GetComponent(type);
                MethodInfo method = type.GetMethod(rest.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                obj.GetComponent<UI.Button>().onClick.AddPersistent(target, method ?? throw new Exception("no method " + rest));
                return;
            }
            int eq = line.IndexOf('=');
            string lhs = line.Substring(1, eq - 1).Trim(), value = line.Substring(eq + 1).Trim();
            int fdot = lhs.LastIndexOf('.');
            Type ctype = ComponentType(lhs.Substring(0, fdot));
            Component comp = obj != null ? obj.GetComponent(ctype) : root.GetComponentsInChildren<Component>(true).First(ctype.IsInstanceOfType);
            SetMember(comp, lhs.Substring(fdot + 1), value, root);
        }

        static void SetMember(Component comp, string member, string value, GameObject root)
        {
            for (Type t = comp.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, All);
                if (f != null)
                {
                    f.SetValue(comp, Value(f.FieldType, value, root, f.GetValue(comp)));
                    return;
                }
                PropertyInfo p = t.GetProperty(member, All);
                if (p != null)
                {
                    p.SetValue(comp, Value(p.PropertyType, value, root, null));
                    return;
                }
            }
            throw new Exception("no member " + member + " on " + comp.GetType().Name);
        }

        /// <summary>The value of a field from its text; a list gets one more item.</summary>
        static object Value(Type type, string value, GameObject root, object current)
        {
            if (current is IList list)
            {
                list.Add(Value(type.GetGenericArguments()[0], value, root, null));
                return list;
            }
            if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
            {
                GameObject go = value.StartsWith("prefab ") ? Resources.Load<GameObject>(value.Substring(7).Trim()) : root.transform.Find(value).gameObject;
                return type == typeof(GameObject) ? go : go.GetComponent(type) ?? throw new Exception($"no {type.Name} at {value}");
            }
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type == typeof(string)) return value;
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>Auto-fill: null component and GameObject fields get a child named after the field.</summary>
        static void Fill(GameObject go, int depth)
        {
            if (depth > 3) return;
            Transform[] children = go.transform.children.ToArray();
            foreach (Component comp in go.components.ToArray())
            {
                FillFields(comp, depth);
            }
            foreach (Transform child in children)
            {
                Fill(child.gameObject, depth);
            }
        }

        static void FillFields(Component comp, int depth)
        {
            for (Type t = comp.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(All))
                {
                    if (!Object.IsSerialized(f) || f.GetValue(comp) is Object o && o != null) continue;
                    Type ft = f.FieldType;
                    if (ft != typeof(GameObject) && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract)) continue;
                    var child = new GameObject(f.Name, true);
                    child.transform.SetParent(comp.transform, false);
                    if (ft == typeof(GameObject))
                    {
                        f.SetValue(comp, child);
                        continue;
                    }
                    f.SetValue(comp, typeof(Transform).IsAssignableFrom(ft) ? child.transform : child.AddComponent(ft));
                    Fill(child, depth + 1);
                }
            }
        }

        /// <summary>A Component type by full or simple name, from the engine and the game.</summary>
        static Type ComponentType(string name)
        {
            if (componentTypes == null)
            {
                componentTypes = new Dictionary<string, List<Type>>();
                foreach (Assembly a in new[] { typeof(Component).Assembly, Assembly.Load("BrivaRix.Game") })
                {
                    foreach (Type t in a.GetTypes().Where(x => typeof(Component).IsAssignableFrom(x) && !x.IsGenericTypeDefinition))
                    {
                        foreach (string key in new[] { t.FullName, t.Name }.Distinct())
                        {
                            if (!componentTypes.TryGetValue(key, out var list)) componentTypes[key] = list = new List<Type>();
                            list.Add(t);
                        }
                    }
                }
            }
            if (!componentTypes.TryGetValue(name, out var found)) return null;
            if (found.Count > 1) Debug.LogError($"component type {name} is ambiguous: use its full name");
            return found[0];
        }
    }
}
