/*
 * Base for windows opened by HiUIManager, which sets windowData and MaxSortingOrder and calls
 * these empty virtual hooks: both UIInit overloads on first open, UIDataChanged or UIReActive on a
 * repeat Show, ShowBanner or CloseBanner when the banner changes, and Closed just before
 * destruction.
 */
using UnityEngine;

namespace BrivaRix.UIFramework
{
    /// <summary>
    /// 窗口基类
    /// </summary>
    public class UIWindowBase : MonoBehaviour
    {
        /// <summary>
        /// 本窗口可用的最高层级
        /// </summary>
        public int MaxSortingOrder { get; internal set; }

        /// <summary>
        /// 打开窗口的数据
        /// </summary>
        internal WindowData windowData;

        public virtual void UIInit()
        {
        }

        public virtual void UIInit(IUIData data)
        {
        }

        /// <summary>
        /// 已打开时数据更新
        /// </summary>
        public virtual void UIDataChanged(IUIData data)
        {
        }

        /// <summary>
        /// 已打开时重新打开
        /// </summary>
        public virtual void UIReActive()
        {
        }

        public virtual void ShowBanner(BannerType bannerType, float bannerHeight)
        {
        }

        public virtual void CloseBanner()
        {
        }

        /// <summary>
        /// 关闭时调用
        /// </summary>
        public virtual void Closed()
        {
        }
    }
}
