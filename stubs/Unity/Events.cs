// Stand-in for the Unity engine: UnityEngine.Events (UnityAction, UnityEvent with persistent and runtime listeners).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        /// <summary>Listeners set in a prefab: a method of a component; copied (and pointed at the copy) by Instantiate.</summary>
        internal readonly List<(Object target, MethodInfo method)> persistent = new List<(Object, MethodInfo)>();
        readonly List<UnityAction> listeners = new List<UnityAction>();

        internal void AddPersistent(Object target, MethodInfo method) => persistent.Add((target, method));

        internal UnityEvent Copy(Func<Object, Object> map)
        {
            var copy = (UnityEvent)Activator.CreateInstance(GetType(), true);
            foreach (var (target, method) in persistent) copy.persistent.Add((map(target), method));
            return copy;
        }

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var (target, method) in persistent.ToArray())
            {
                if (target != null) method.Invoke(target, null);
            }
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}
