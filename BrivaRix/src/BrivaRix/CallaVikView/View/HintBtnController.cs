/*
 * Drives the hint button. Init binds the play and view controllers, gives the effect controller
 * its canvas layer and sets the hint sprite, then Refresh shows either the remaining free hints or
 * the coin cost. A click is forwarded to the view controller's Hint, and this class does not
 * refresh itself afterwards, so Refresh has to be called again when the counts change.
 */
using BrivaRix.CallaVik.WordBound;
using UnityEngine;
using UnityEngine.UI;

namespace BrivaRix.CallaVikView.View
{
    public class HintBtnController : MonoBehaviour
    {
        [SerializeField]
        private BtnAniController btnCtrl;
        /// <summary>
        /// 需要金币
        /// </summary>
        [SerializeField]
        private Text costText;
        [SerializeField]
        private Text countText;
        [SerializeField]
        private Image image;
        [SerializeField]
        private GameObject costPoint;
        [SerializeField]
        private GameObject countPoint;
        [SerializeField]
        private GameObject textPoint;

        private IWordBound2UIController playController;
        private WordBoundPlayViewController wordBoundPlayViewController;
        public void Init(WordBoundPlayViewController wordBoundPlayViewController, IWordBound2UIController playController)
        {
            this.playController = playController;
            btnCtrl.SetCanvasLayer(wordBoundPlayViewController.GetEffectCanvasLayer());
            image.sprite = BoundResourcesManager.GetSprite(SpriteType.Hint);
            this.wordBoundPlayViewController = wordBoundPlayViewController;
            Refresh();

        }

        /// <summary>
        /// With free hints left, the count is shown and the cost hidden. With none left, the cost
        /// shows only if it is above zero, so a zero count with a zero cost hides all three points.
        /// </summary>
        public void Refresh()
        {
            //是否有次数
            if (playController.HintCount > 0)
            {
                costPoint.SetAct(false);
                countPoint.SetAct(true);
                textPoint.SetAct(true);
            }
            //没次数要花费金币
            else
            {
                countPoint.SetAct(false);
                textPoint.SetAct(false);
                costPoint.SetAct(playController.HintCost > 0);
            }

            SetCountInfo(playController.HintCount);
            SetCostInfo(playController.HintCost);
        }


        public void Update()
        {
        }

        /// <summary>
        /// Writes the text only when the number differs from what is shown, so repeated Refresh
        /// calls leave the Text untouched.
        /// </summary>
        public void SetCountInfo(int count)
        {
            if (countText.text != count.ToString())
            {
                countText.text = count.ToString();
            }
        }
        public void SetCostInfo(int cost)
        {
            if (costText.text != cost.ToString())
            {
                costText.text = cost.ToString();
            }
        }
        public Vector3 GetWorldPosition()
        {
            return this.transform.position;
        }

        public void OnClick()
        {

            wordBoundPlayViewController.Hint();
        }
    }
}
