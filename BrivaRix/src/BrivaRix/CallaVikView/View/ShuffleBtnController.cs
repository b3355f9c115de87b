/*
 * Drives the shuffle button from the play controller's ShuffleCount and ShuffleCost. Init stores
 * both controllers, sets the icon and refreshes, and a click passes the shuffle on to the play
 * view controller. Refresh reads the counts anew on each call, so the badges change only when it
 * is called again.
 */
using BrivaRix.CallaVik.WordBound;
using UnityEngine;
using UnityEngine.UI;

namespace BrivaRix.CallaVikView.View
{
    /// <summary>
    /// Shuffle button: shows the shuffles left, or the coin cost when none are left.
    /// </summary>
    public class ShuffleBtnController : MonoBehaviour
    {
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

        private IWordBound2UIController playController;
        private WordBoundPlayViewController wordBoundPlayViewController;

        public void Init(WordBoundPlayViewController wordBoundPlayViewController, IWordBound2UIController playController)
        {
            this.playController = playController;
            this.wordBoundPlayViewController = wordBoundPlayViewController;
            image.sprite = BoundResourcesManager.GetSprite(SpriteType.Shuffle);
            Refresh();
        }

        public void Refresh()
        {
            countPoint.SetAct(playController.ShuffleCount > 0);
            // The cost badge shows only once the free shuffles are spent and a shuffle has a
            // price; with count 0 and cost 0 neither badge shows. Both texts are written whichever
            // badge is visible.
            costPoint.SetAct(playController.ShuffleCount <= 0 && playController.ShuffleCost > 0);
            countText.text = playController.ShuffleCount.ToString();
            costText.text = playController.ShuffleCost.ToString();
        }

        public void OnClick()
        {
            // Nothing is counted or charged here; the play view controller handles the shuffle.
            wordBoundPlayViewController.Shuffle();
        }
    }
}
