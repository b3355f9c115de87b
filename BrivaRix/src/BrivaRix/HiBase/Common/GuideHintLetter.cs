using UnityEngine;

namespace BrivaRix.HiBase.Common
{
    /// <summary>
    /// The hinted letter still to be typed, and the tile that holds it.
    /// </summary>
    public class GuideHintLetter
    {
        public string Letter { get; set; }
        public bool IsHint { get; set; }
        public bool IsCanTouch { get; set; }
        public RectTransform LetterRect { get; set; }
    }
}
