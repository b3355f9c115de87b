/*
 * Keeps an ordered list of open windows, keyed by WindowData.Path, with the last one on top. Show
 * either brings an open window forward or loads its prefab from Resources under the scene Canvas.
 * A new window gets a block of sorting orders by its depth and then runs both UIInit overloads.
 * Close calls Closed and then destroys the window. The banner state given to SetBanner is
 * remembered so that windows opened later get it too. Destroyed windows are pruned from the list
 * before lookups.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrivaRix.UIFramework
{
    /// <summary>
    /// 界面管理：按窗口数据打开、刷新和关闭窗口
    /// </summary>
    public class HiUIManager : MonoSingleton<HiUIManager>
    {
        /// <summary>
        /// 每个窗口占用的层级数
        /// </summary>
        private const int SORTING_STEP = 100;

        /// <summary>
        /// 已打开的窗口，最后一个在最上层
        /// </summary>
        private List<UIWindowBase> windows = new List<UIWindowBase>();

        private Transform uiRoot;

        private bool isBannerShow;
        private BannerType bannerType;
        private float bannerHeight;

        /// <summary>
        /// 界面根节点：场景中的Canvas
        /// </summary>
        public Transform UIRoot
        {
            // This lazily finds a scene object named exactly Canvas, so such an object must exist
            // before the first window opens.
            get
            {
                if (uiRoot == null)
                    uiRoot = GameObject.Find("Canvas").transform;
                return uiRoot;
            }
        }

        /// <summary>
        /// 打开窗口；已打开时通知数据更新或重新打开
        /// </summary>
        public void Show(WindowData windowData)
        {
            UIWindowBase window = Find(windowData);
            if (window != null)
            {
                // Moving the window to the end of the list and to the last sibling puts it on top.
                // Its canvas sortingOrder is left as it was.
                windows.Remove(window);
                windows.Add(window);
                window.transform.SetAsLastSibling();
                window.gameObject.SetActive(true);
                // A repeat Show never runs UIInit again: new UIData goes to UIDataChanged, and
                // otherwise UIReActive is called.
                if (windowData.UIData != null)
                    window.UIDataChanged(windowData.UIData);
                else
                    window.UIReActive();
                return;
            }

            GameObject prefab = Resources.Load<GameObject>(windowData.Path);
            GameObject go = Instantiate(prefab, UIRoot);
            go.name = prefab.name;
            window = go.GetComponent<UIWindowBase>();
            window.windowData = windowData;
            // The order comes from the depth at open time. A window opened onto two others gets
            // 300 and may use up to 399. After a close the count drops, so with A at 100 and B at
            // 200, closing A and opening C gives C 200 as well.
            int sortingOrder = (windows.Count + 1) * SORTING_STEP;
            Canvas canvas = go.GetComponent<Canvas>();
            if (canvas != null)
                canvas.sortingOrder = sortingOrder;
            window.MaxSortingOrder = sortingOrder + SORTING_STEP - 1;
            windows.Add(window);

            // The window is already in the list here, so a Find during UIInit sees it. The data
            // overload runs before the plain one.
            window.UIInit(windowData.UIData);
            window.UIInit();
            // Windows opened while a banner is up catch up with its position and height.
            if (isBannerShow)
                window.ShowBanner(bannerType, bannerHeight);
        }

        /// <summary>
        /// 关闭窗口，按路径查找
        /// </summary>
        public void Close(WindowData windowData)
        {
            UIWindowBase window = Find(windowData);
            if (window != null)
                Close(window);
        }

        /// <summary>
        /// 关闭最上层的窗口
        /// </summary>
        public void Close()
        {
            // Pruning destroyed entries first keeps a window destroyed elsewhere from being taken
            // as the top one.
            windows.RemoveAll(t => t == null);
            if (windows.Count > 0)
                Close(windows[windows.Count - 1]);
        }

        /// <summary>
        /// 通知所有窗口Banner的显示状态
        /// </summary>
        public void SetBanner(bool isShow, BannerType bannerType, float bannerHeight)
        {
            this.isBannerShow = isShow;
            this.bannerType = bannerType;
            this.bannerHeight = bannerHeight;
            windows.RemoveAll(t => t == null);
            // Looping over a copy lets a window close itself inside ShowBanner or CloseBanner
            // without breaking the loop.
            foreach (UIWindowBase window in windows.ToArray())
            {
                if (isShow)
                    window.ShowBanner(bannerType, bannerHeight);
                else
                    window.CloseBanner();
            }
        }

        void Close(UIWindowBase window)
        {
            // The window leaves the list before Closed runs, so a Show or Find from Closed does
            // not see it.
            windows.Remove(window);
            window.Closed();
            Destroy(window.gameObject);
        }

        UIWindowBase Find(WindowData windowData)
        {
            windows.RemoveAll(t => t == null);
            // Matching uses Path only, so each path has at most one open window.
            return windows.Find(t => t.windowData.Path == windowData.Path);
        }
    }
}
