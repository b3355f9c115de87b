using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flies coin icons from one place to another, then calls back once they have all arrived.
/// </summary>
public class FlyCoinController : MonoSingleton<FlyCoinController>
{
    private const float FLY_TIME = 0.5f;

    /// <summary>
    /// The coins are placed under the target's parent so they draw on its canvas.
    /// </summary>
    public void FlyCoin(Transform from, Transform to, int count, Action onArrived)
    {
        int arrived = 0;
        for (int i = 0; i < count; i++)
        {
            GameObject coin = new GameObject("FlyCoin_" + i);
            coin.AddComponent<Image>();
            coin.transform.SetParent(to.parent, false);
            coin.transform.position = from.position;
            coin.transform.DOMove(to.position, FLY_TIME).OnComplete(() =>
            {
                Destroy(coin);
                arrived++;
                if (arrived == count)
                {
                    onArrived();
                }
            });
        }
    }
}
