using System.Collections.Generic;
using UnityEngine;

namespace BrivaRix.HiBase.Common
{
    /// <summary>
    /// Keeps recycled copies of prefabs so they can be handed out again instead of made anew.
    /// </summary>
    public static class GameObjectPoolManager
    {
        private static Dictionary<GameObject, Stack<GameObject>> pool = new Dictionary<GameObject, Stack<GameObject>>();
        private static Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

        /// <summary>
        /// A recycled copy that still exists, active again, or else a new copy of the prefab.
        /// </summary>
        public static GameObject GetObj(GameObject prefab)
        {
            Stack<GameObject> stack;
            if (pool.TryGetValue(prefab, out stack))
            {
                while (stack.Count > 0)
                {
                    GameObject go = stack.Pop();
                    if (go != null)
                    {
                        go.SetActive(true);
                        return go;
                    }
                    prefabOf.Remove(go);
                }
            }
            GameObject obj = Object.Instantiate(prefab);
            obj.SetActive(true);
            prefabOf[obj] = prefab;
            return obj;
        }

        /// <summary>
        /// Hides the object and keeps it for its prefab; an object not made here is destroyed.
        /// </summary>
        public static void Recycle(GameObject obj)
        {
            GameObject prefab;
            if (obj == null)
            {
                return;
            }
            if (!prefabOf.TryGetValue(obj, out prefab))
            {
                Object.Destroy(obj);
                return;
            }
            obj.SetActive(false);
            Stack<GameObject> stack;
            if (!pool.TryGetValue(prefab, out stack))
            {
                stack = new Stack<GameObject>();
                pool[prefab] = stack;
            }
            if (!stack.Contains(obj))
            {
                stack.Push(obj);
            }
        }
    }
}
