using UnityEngine;

namespace BrivaRix.HiBase.Common
{
    /// <summary>
    /// Names a cell of the play view so the guide can find it.
    /// </summary>
    public class GuideCellController : MonoBehaviour
    {
        public string GuideId { get; set; }
    }
}
