/*
 * Shows a tip box with a title and a body text at a given world position, then hides it after
 * SHOW_TIME seconds. ShowTip first calls EndGame, which stops any pending hide and hides the box.
 * Because of this, a new tip restarts the timer instead of being cut short by the older one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace BrivaRix.CallaVikView.View
{
    /// <summary>
    /// Shows a record letter's tip, a title and a text, beside the letter for a few seconds.
    /// </summary>
    public class RecordTipController : MonoBehaviour
    {
        /// <summary>
        /// Seconds a tip stays visible before Hide turns it off.
        /// </summary>
        public const float SHOW_TIME = 2.0f;

        [SerializeField]
        private RectTransform tipPoint;
        [SerializeField]
        private Text titleText;
        [SerializeField]
        private Text contentText;
        private Coroutine coroutine;

        /// <summary>
        /// The position is set in world space, so the tip can line up with a letter in another part
        /// of the layout.
        /// </summary>
        public void SetWorldPotion(Vector3 worldPosition)
        {
            tipPoint.position = worldPosition;
        }

        public void ShowTip(TextData title, TextData content)
        {
            EndGame();
            SetText(titleText, title);
            SetText(contentText, content);
            tipPoint.gameObject.SetAct(true);
            coroutine = StartCoroutine(Hide());
        }

        /// <summary>
        /// Every style field is copied from the TextData, so a tip never keeps the look of the one
        /// before it.
        /// </summary>
        private void SetText(Text text, TextData textData)
        {
            text.text = textData.Value;
            text.color = textData.FontColor;
            text.fontSize = textData.FontSize;
            text.fontStyle = textData.FontStyle;
            text.alignment = textData.TextAnchor;
            text.font = textData.TextFont;
        }

        private IEnumerator Hide()
        {
            yield return new WaitForSeconds(SHOW_TIME);
            tipPoint.gameObject.SetAct(false);
            // Cleared so that a later EndGame does not try to stop a coroutine that has already
            // finished.
            coroutine = null;
        }

        public void EndGame()
        {
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
                coroutine = null;
            }
            tipPoint.gameObject.SetAct(false);
        }
    }
}
