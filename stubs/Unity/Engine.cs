// Stand-in for the Unity engine: Time, Debug, Screen, Camera, Canvas, CanvasGroup, coroutine yields, SerializeField.
using System;
using System.Collections;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public static class Time
    {
        public static float deltaTime => EngineHost.DeltaTime;
        public static float time => (float)EngineHost.clock;
        public static float realtimeSinceStartup => (float)EngineHost.clock;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }

    public sealed class Camera : Behaviour
    {
        public Color backgroundColor { get; set; }

        /// <summary>The scene's camera, made when first asked for.</summary>
        public static Camera main
        {
            get
            {
                Camera cam = FindObjectOfType<Camera>();
                return cam != null ? cam : new GameObject("Main Camera").AddComponent<Camera>();
            }
        }
    }

    public sealed class Canvas : Behaviour
    {
        [SerializeField]
        int m_SortingOrder;

        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField]
        float m_Alpha = 1;
        [SerializeField]
        bool m_Interactable = true, m_BlocksRaycasts = true;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A running coroutine: its stack of enumerators and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal bool done, endOfFrame;
        internal double resumeAt;
        internal int resumeFrame;
        internal object waitFor;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1 : 0;
    }
}
