using BrivaRix.CallaVik.View.Data;
using UnityEngine;

namespace BrivaRix.CallaVik.View
{
    /// <summary>
    /// Moves its content away from a top or bottom banner, and back to where it started.
    /// </summary>
    public class BannerAdapterMove : MonoBehaviour
    {
        private Vector2 normalPosition;
        private bool isInit = false;

        private RectTransform GetRect()
        {
            RectTransform rect = this.transform.GetComponent<RectTransform>();
            if (!isInit)
            {
                normalPosition = rect.anchoredPosition;
                isInit = true;
            }
            return rect;
        }

        /// <summary>
        /// A top banner pushes the content down by its length, a bottom banner pushes it up.
        /// </summary>
        public void SetBannerSite(BannerUISite site, float length)
        {
            GetRect().anchoredPosition = normalPosition + new Vector2(0, site == BannerUISite.Top ? -length : length);
        }

        public void SetNormal()
        {
            GetRect().anchoredPosition = normalPosition;
        }
    }
}
