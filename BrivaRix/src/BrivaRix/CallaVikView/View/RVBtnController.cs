using BrivaRix.CallaVik.WordBound;
using BrivaRix.UIFramework;
using UnityEngine;

namespace BrivaRix.CallaVikView.View
{
    /// <summary>
    /// Video button: shown while a rewarded video can be played; a tap opens the video tip dialog.
    /// </summary>
    public class RVBtnController : MonoBehaviour
    {
        [SerializeField]
        private GameObject btnPoint;

        private IWordBound2UIController playController;

        public void Init(WordBoundPlayViewController view, IWordBound2UIController playController)
        {
            this.playController = playController;
            Refresh();
        }

        public void Refresh()
        {
            btnPoint.SetAct(playController.IsCanPlayRV);
        }

        /// <summary>
        /// Follows the video's daily limit and cooldown, which change with time.
        /// </summary>
        private void Update()
        {
            Refresh();
        }

        public void OnClick()
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            RVTipUIData uiData = new RVTipUIData();
            uiData.PlayCtrl = this.playController;
            MonoSingleton<HiUIManager>.Instance.Show(PlayViewManager.GetRVTipUIWindowData(uiData));
        }
    }
}
