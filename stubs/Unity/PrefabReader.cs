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
// a path under the root ("Top/Input", the object or its component of the field's type), for other assets (Sprite, Font,
// TextAsset) a Resources path, else a plain int/float/bool/string/enum name. For a List/array field each line adds one item.
// Auto-fill: afterwards every serialized field (public or [SerializeField]) of a Component type that is still null gets a
// child named after the field carrying a fresh component of that type, filled the same way (3 levels deep); a null
// GameObject field gets a child GameObject. Lists and arrays stay empty; other values keep their initialisers.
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
                else
                {
                    go.transform.SetParent(stack[Math.Clamp(depth, 1, stack.Count) - 1].transform, false);
                    go.asset = false;
                }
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
            if (root == null) return new GameObject(Path.GetFileNameWithoutExtension(file), true);
            foreach (var (obj, line) in later.OrderBy(l => l.line.StartsWith("@onClick") ? 1 : 0))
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
                var label = (object)obj.GetComponent<UI.Text>() ?? obj.GetComponent<TMPro.TMP_Text>();
                if (label is UI.Text t) t.text = rest;
                else if (label is TMPro.TMP_Text tmp) tmp.text = rest;
                else throw new Exception("no Text on " + obj.name);
                return;
            }
            if (word == "@onClick")
            {
                int dot = rest.LastIndexOf('.');
                Type type = ComponentType(rest.Substring(0, dot)) ?? throw new Exception("no component type " + rest.Substring(0, dot));
                Component target = null;
                for (Transform t = obj.transform; t != null && target == null; t = t.parentT) target = t.gameObject.GetComponent(type);
                MethodInfo method = FindMethod(type, rest.Substring(dot + 1));
                if (target == null || method == null) throw new Exception("no " + rest + " on " + obj.name + " or above");
                UI.Button button = obj.GetComponent<UI.Button>() ?? throw new Exception("no Button on " + obj.name);
                button.onClick.AddPersistent(target, method);
                return;
            }
            int eq = line.IndexOf('=');
            string lhs = line.Substring(1, eq - 1).Trim(), value = line.Substring(eq + 1).Trim();
            int fdot = lhs.LastIndexOf('.');
            Type ctype = ComponentType(lhs.Substring(0, fdot)) ?? throw new Exception("no component type " + lhs.Substring(0, fdot));
            Component comp = obj != null ? obj.GetComponent(ctype) : root.GetComponentsInChildren<Component>(true).FirstOrDefault(ctype.IsInstanceOfType);
            if (comp == null) throw new Exception($"no {ctype.Name} on {(obj ?? root).name}");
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
                if (p != null && p.CanWrite)
                {
                    p.SetValue(comp, Value(p.PropertyType, value, root, p.CanRead ? p.GetValue(comp) : null));
                    return;
                }
            }
            throw new Exception("no member " + member + " on " + comp.GetType().Name);
        }

        /// <summary>The value of a field from its text; a list or array gets one more item.</summary>
        static object Value(Type type, string value, GameObject root, object current)
        {
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
            {
                Type item = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var list = new List<object>();
                if (current is IEnumerable old) list.AddRange(old.Cast<object>());
                list.Add(Value(item, value, root, null));
                if (type.IsArray)
                {
                    Array arr = Array.CreateInstance(item, list.Count);
                    for (int i = 0; i < list.Count; i++) arr.SetValue(list[i], i);
                    return arr;
                }
                var l = (IList)Activator.CreateInstance(type);
                foreach (object o in list) l.Add(o);
                return l;
            }
            if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                return Resources.Load(value, type) ?? throw new Exception("no asset " + value);
            }
            if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || type.IsInterface)
            {
                GameObject go;
                if (value.StartsWith("prefab ")) go = Resources.Load<GameObject>(value.Substring(7).Trim());
                else go = root.transform.Find(value)?.gameObject;
                if (go == null) throw new Exception("nothing at " + value);
                if (type == typeof(GameObject)) return go;
                return go.GetComponent(type) ?? throw new Exception($"no {type.Name} at {value}");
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
                    child.asset = false;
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

        static MethodInfo FindMethod(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(All).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
                if (m != null) return m;
            }
            return null;
        }

        /// <summary>A Component type by full or simple name, over every loaded assembly.</summary>
        internal static Type ComponentType(string name)
        {
            if (componentTypes == null || !componentTypes.ContainsKey(name))
            {
                try { System.Reflection.Assembly.Load("BrivaRix.Game"); } catch (Exception) { }
                componentTypes = new Dictionary<string, List<Type>>();
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                    foreach (Type t in types.Where(x => typeof(Component).IsAssignableFrom(x) && !x.IsGenericTypeDefinition))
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
