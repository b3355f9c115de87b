using UnityEngine;

namespace BrivaRix.CallaVikView.View
{
    /// <summary>
    /// One widget moved by the settle animation, with what is needed to put it back.
    /// </summary>
    public class SettleAnimation
    {
        public RectTransform RectTransform { get; set; }
        public Vector3 StartPosition { get; set; }
        public CanvasGroup CanvasGroup { get; set; }
        public bool State { get; set; }
    }
}
