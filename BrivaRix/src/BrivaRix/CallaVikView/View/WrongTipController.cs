/*
 * Shows a text tip and hides it after SHOW_TIME seconds through a coroutine. A new tip first stops
 * any running timer, so each tip gets its full time, and EndGame hides the tip at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace BrivaRix.CallaVikView.View
{
    /// <summary>
    /// Shows the wrong-word tip for a moment.
    /// </summary>
    public class WrongTipController : MonoBehaviour
    {
        public const float SHOW_TIME = 1.0f;

        [SerializeField]
        private GameObject tipPoint;
        [SerializeField]
        private Text tipText;
        private Coroutine coroutine;

        public void ShowWrongTip(string content)
        {
            // Stopping the old timer first keeps an earlier tip's coroutine from hiding this one
            // early.
            EndGame();
            tipText.text = content;
            tipPoint.SetAct(true);
            coroutine = StartCoroutine(Hide());
        }

        private IEnumerator Hide()
        {
            yield return new WaitForSeconds(SHOW_TIME);
            tipPoint.SetAct(false);
            coroutine = null;
        }

        public void EndGame()
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
                coroutine = null;
            }
            tipPoint.SetAct(false);
        }
    }
}
