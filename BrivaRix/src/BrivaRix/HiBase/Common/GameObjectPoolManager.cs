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
            prefabOf[obj] = prefab;
            return obj;
        }

        /// <summary>
        /// Hides the object and keeps it for the prefab it was copied from.
        /// </summary>
        public static void Recycle(GameObject obj)
        {
            obj.SetActive(false);
            GameObject prefab = prefabOf[obj];
            if (!pool.ContainsKey(prefab))
            {
                pool[prefab] = new Stack<GameObject>();
            }
            pool[prefab].Push(obj);
        }
    }
}
