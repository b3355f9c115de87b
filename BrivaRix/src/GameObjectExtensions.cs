/*
 * Adds SetAct, which calls SetActive only when activeSelf differs from the wanted state, so an
 * unchanged state triggers no activation callbacks.
 */
using UnityEngine;

public static class GameObjectExtensions
{
    /// <summary>
    /// 设置显示状态，状态相同时不再设置
    /// </summary>
    public static void SetAct(this GameObject go, bool active)
    {
        if (go.activeSelf != active)
        {
            go.SetActive(active);
        }
    }
}
