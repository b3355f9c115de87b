// Stand-in for the Unity engine: Time, Debug, Screen, Camera, Canvas, CanvasGroup, coroutine yields, SerializeField.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public static class Time
    {
        public static float deltaTime => EngineHost.DeltaTime;
        /// <summary>
        /// Here this is a frame clock that moves in fixed 1/30 s steps and starts again at zero on
        /// each host reset, whereas Unity gives real time.
        /// </summary>
        public static float realtimeSinceStartup => (float)EngineHost.clock;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    public static class Screen
    {
        /// <summary>
        /// The size and full-screen safe area are fixed here, whereas Unity reports the device.
        /// </summary>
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
                // The tag is ignored and a camera is made when none exists, whereas Unity gives
                // null.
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

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    /// <summary>A running coroutine and when it goes on.</summary>
    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> parents = new Stack<IEnumerator>();
        internal bool done, endOfFrame;
        internal double resumeAt;
        internal int resumeFrame;
    }
}
