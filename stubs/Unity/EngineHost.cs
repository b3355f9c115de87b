// Stand-in for the Unity engine: the host side (scenes, the frame loop and its clock, life cycle, coroutines, taps), used by the player and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal const float DeltaTime = 1f / 30;
        internal static double clock;
        internal static int frameCount;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<DG.Tweening.Tween> tweens = new List<DG.Tweening.Tween>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static string pendingScene;

        /// <summary>BRIVARIX_DATA, else ~/.brivarix: where PlayerPrefs.json lives.</summary>
        public static string DataFolder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("BRIVARIX_DATA");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".brivarix") : dir;
            }
        }

        #region host API

        /// <summary>Destroys every object and forgets scenes, coroutines, tweens and loaded assets; PlayerPrefs are read again.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) DestroyObject(go);
            coroutines.Clear();
            tweens.Clear();
            scenes.Clear();
            pendingScene = null;
            clock = 0;
            frameCount = 0;
            Resources.Clear();
            PlayerPrefs.Load();
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Destroys the objects of the old scene (except DontDestroyOnLoad ones) and builds the named scene.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in roots.ToArray())
            {
                if (!go.keep) DestroyObject(go);
            }
            // The scene is built at once, whereas Unity's SceneManager.LoadScene finishes in the
            // next frame, as QueueScene with Frame does here. An unregistered name throws here,
            // while Unity logs an error that the scene couldn't be loaded.
            scenes[name]();
        }

        /// <summary>One frame: a queued scene load, Start, Update, coroutines, tweens, end-of-frame coroutines; the clock moves 1/30 s.</summary>
        public static void Frame()
        {
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
            clock += DeltaTime;
            frameCount++;
            for (int pass = 0; pass < 10; pass++)
            {
                List<MonoBehaviour> todo = Behaviours().Where(b => !b.started).ToList();
                if (todo.Count == 0) break;
                foreach (MonoBehaviour b in todo)
                {
                    if (!b.started && b.isActiveAndEnabled)
                    {
                        b.started = true;
                        Call(b, "Start");
                    }
                }
            }
            // Only Start and Update are called each frame here; Unity also calls FixedUpdate and
            // LateUpdate, which no script receives in this host.
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && b.isActiveAndEnabled) Call(b, "Update");
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.endOfFrame && Ready(co)) Step(co);
            }
            foreach (DG.Tweening.Tween t in tweens.ToArray())
            {
                if (!t.Step(DeltaTime)) tweens.Remove(t);
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.endOfFrame && Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        public static void RunFor(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / DeltaTime - 1e-3); n > 0; n--) Frame();
        }

        public static void SendFocus(bool focus) => Broadcast("OnApplicationFocus", focus);

        public static void SendPause(bool pause) => Broadcast("OnApplicationPause", pause);

        /// <summary>OnApplicationQuit to every active script, then PlayerPrefs are saved.</summary>
        public static void SendQuit()
        {
            Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>Clicks the active, interactable button whose path ends with the suffix (the last one drawn when several match).</summary>
        public static bool Click(string pathSuffix)
        {
            Button hit = null;
            foreach (GameObject go in AllObjects())
            {
                Button b = go.GetComponent<Button>();
                string path = PathOf(go);
                // Unity's EventSystem sends a click only to what its raycast hits at a screen
                // point. Here screen position, overlapping graphics and raycast blocking play no
                // part; only the button's own state and its path decide.
                if (b != null && Clickable(b) && (path == pathSuffix || path.EndsWith("/" + pathSuffix))) hit = b;
            }
            if (hit == null) return false;
            try
            {
                hit.onClick.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException t ? t.InnerException : e);
            }
            return true;
        }

        /// <summary>"path: text" for every active text that is not empty, "path: [image sprite]" for every image showing a sprite, "path: [button] at x,y" for every active button ("[button, off]" when it takes no click).</summary>
        public static List<string> Describe()
        {
            var lines = new List<string>();
            foreach (GameObject go in AllObjects())
            {
                string path = PathOf(go);
                foreach (Component c in go.components)
                {
                    if (c is Text t && t.enabled && t.text.Length > 0) lines.Add($"{path}: {t.text}");
                    else if (c is TMPro.TextMeshProUGUI tmp && tmp.enabled && tmp.text.Length > 0) lines.Add($"{path}: {tmp.text}");
                    else if (c is Image img && img.enabled && img.sprite != null) lines.Add($"{path}: [image {img.sprite.name}]");
                    else if (c is Button b && b.enabled) lines.Add($"{path}: [button{(Clickable(b) ? "" : ", off")}] at {b.transform.position.x:0},{b.transform.position.y:0}");
                }
            }
            return lines;
        }

        #endregion

        #region engine side

        internal static string PathOf(GameObject go) =>
            go.transform.parentT == null ? go.name : PathOf(go.transform.parentT.gameObject) + "/" + go.name;

        static bool Clickable(Button b) => b.enabled && b.interactable && b.gameObject.activeInHierarchy;

        /// <summary>Every active object of the scene, depth first.</summary>
        internal static List<GameObject> AllObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject root in roots.ToArray()) Walk(root, list);
            return list;
        }

        static void Walk(GameObject go, List<GameObject> list)
        {
            if (!go.activeInHierarchy) return;
            list.Add(go);
            foreach (Transform child in go.transform.children.ToArray()) Walk(child.gameObject, list);
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in AllObjects())
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb && mb.enabled) list.Add(mb);
                }
            }
            return list;
        }

        static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.destroyed) Call(b, message, args);
            }
        }

        /// <summary>Calls a life-cycle method (private ones too) if the script has it; an exception is logged as Unity does.</summary>
        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            try
            {
                Method(mb.GetType(), name, args.Length)?.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static MethodInfo Method(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition);
            }
            return methods[(type, name, argc)] = found;
        }

        /// <summary>Awake (once) and OnEnable for everything active in the tree.</summary>
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb) Wake(mb);
            }
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.go.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnabled && mb.go.activeInHierarchy)
            {
                mb.onEnabled = true;
                Call(mb, "OnEnable");
            }
        }

        /// <summary>OnDisable for everything enabled in the tree; their coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopRoutines(mb);
                    Disable(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnabled) return;
            mb.onEnabled = false;
            Call(mb, "OnDisable");
        }

        internal static void DestroyObject(GameObject go)
        {
            // The tree is torn down at once, including OnDisable and OnDestroy, whereas Unity's
            // Object.Destroy waits until the end of the current frame.
            if ((object)go == null || go.destroyed) return;
            DestroyTree(go);
            if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
            else roots.Remove(go);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopRoutines(mb);
                    Disable(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            go.destroyed = true;
        }

        #endregion

        #region coroutines and scenes

        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{mb.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopRoutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines)
            {
                if (ReferenceEquals(co.owner, mb)) co.done = true;
            }
        }

        static bool Ready(Coroutine co) => !co.done && frameCount >= co.resumeFrame && clock >= co.resumeAt - 1e-4;

        /// <summary>Runs a coroutine to its next yield (an exception is logged and ends it).</summary>
        static void Step(Coroutine co)
        {
            bool moved = false;
            try
            {
                moved = co.routine.MoveNext();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
            if (!moved)
            {
                // A nested enumerator that ends hands on to the one that yielded it.
                if (co.parents.Count == 0) co.done = true;
                else
                {
                    co.routine = co.parents.Pop();
                    Step(co);
                }
                return;
            }
            object y = co.routine.Current;
            if (y is IEnumerator nested)
            {
                co.parents.Push(co.routine);
                co.routine = nested;
                Step(co);
                return;
            }
            co.endOfFrame = y is WaitForEndOfFrame;
            co.resumeFrame = co.endOfFrame ? frameCount : frameCount + 1;
            // WaitForSeconds counts this frame clock with no time scale, whereas Unity waits in
            // scaled game time.
            co.resumeAt = y is WaitForSeconds w ? clock + w.seconds : 0;
        }

        internal static void QueueScene(string name) => pendingScene = name;

        #endregion
    }
}
