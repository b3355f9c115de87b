using UnityEngine;

namespace BrivaRix.HiBase.Common
{
    /// <summary>
    /// Small helpers for placing UI objects.
    /// </summary>
    public static class UITool
    {
        /// <summary>
        /// Puts child under parent at the parent's origin, unrotated and at scale 1.
        /// </summary>
        public static void SetMyParent(Transform child, Transform parent)
        {
            child.SetParent(parent, false);
            child.localPosition = Vector3.zero;
            child.localRotation = Quaternion.identity;
            child.localScale = Vector3.one;
        }
    }
}
