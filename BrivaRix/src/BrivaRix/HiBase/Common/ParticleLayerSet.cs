using UnityEngine;

namespace BrivaRix.HiBase.Common
{
    /// <summary>
    /// Puts an effect's canvases at a sorting layer, keeping their order among themselves.
    /// </summary>
    public class ParticleLayerSet : MonoBehaviour
    {
        public int TargetLayer { get; set; }

        /// <summary>
        /// The lowest canvas of the effect goes to TargetLayer and the others keep their offset above it.
        /// </summary>
        public void SetTargetLowLayer()
        {
            Canvas[] canvases = GetComponentsInChildren<Canvas>(true);
            int low = int.MaxValue;
            for (int i = 0; i < canvases.Length; i++)
            {
                low = Mathf.Min(low, canvases[i].sortingOrder);
            }
            for (int i = 0; i < canvases.Length; i++)
            {
                canvases[i].sortingOrder += TargetLayer - low;
            }
        }
    }
}
