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
            Transform[] all = GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < all.Length; i++)
            {
                if (all[i].name == key)
                {
                    return all[i];
                }
            }
            return null;
        }

        public Image GetImage(string key)
        {
            return GetTransform(key).GetComponent<Image>();
        }

        public Text GetText(string key)
        {
            return GetTransform(key).GetComponent<Text>();
        }
    }
}
