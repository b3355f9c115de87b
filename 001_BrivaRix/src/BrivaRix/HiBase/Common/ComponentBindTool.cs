using UnityEngine;
using UnityEngine.UI;

namespace BrivaRix.HiBase.Common
{
    /// <summary>
    /// Finds the parts of a prefab by the name of their object.
    /// </summary>
    public class ComponentBindTool : MonoBehaviour
    {
        /// <summary>
        /// The first object named key under this one (itself included), or null.
        /// </summary>
        public Transform GetTransform(string key)
        {
            return Find(this.transform, key);
        }

        public Image GetImage(string key)
        {
            Transform target = GetTransform(key);
            return target != null ? target.GetComponent<Image>() : null;
        }

        public Text GetText(string key)
        {
            Transform target = GetTransform(key);
            return target != null ? target.GetComponent<Text>() : null;
        }

        private static Transform Find(Transform parent, string key)
        {
            if (parent.name == key)
            {
                return parent;
            }
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform target = Find(parent.GetChild(i), key);
                if (target != null)
                {
                    return target;
                }
            }
            return null;
        }
    }
}
