/*
 * Runs the rewarded-video tip dialog. UIInit expects an RVTipUIData whose PlayCtrl is set, and
 * fills the text by formatting the RVTipContent string with that controller's RVRewardCount.
 * ShowRV plays a click sound and asks the controller to play the video, closing the dialog itself
 * only when the status is fail. The banner overrides move the content through bannerAdapterMove to
 * make room for a top or bottom banner.
 */
using BrivaRix.CallaVik.View;
using BrivaRix.UIFramework;
using HiStudioGames.Ads;
using UnityEngine;
using UnityEngine.UI;

namespace BrivaRix.CallaVikView.View
{
    public class RVTipController : UIWindowBase
    {
        [SerializeField]
        private Text text;
        [SerializeField]
        private BannerAdapterMove bannerAdapterMove;
        private RVTipUIData RVTipUIData;

        public override void UIInit(IUIData data)
        {
            base.UIInit(data);
            RVTipUIData = data as RVTipUIData;
            string str = string.Format(BoundResourcesManager.GetText(TextContentType.RVTipContent), RVTipUIData.PlayCtrl.RVRewardCount);
            text.text = str;
            Debug.Log(str);
        }

        public void CloseWindow()
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            // The close request carries the RVTip path and dialog type from PlayViewManager,
            // wrapped around a new empty RVTipUIData.
            RVTipUIData closeData = new RVTipUIData(); 
            WindowData closeWindowData = PlayViewManager.GetRVTipUIWindowData(closeData);
            MonoSingleton<HiUIManager>.Instance.Close(closeWindowData);
        }

        public void ShowRV()
        {
            MonoSingleton<AudioManager>.Instance.PlayAudio("s_click");
            RVTipUIData.PlayCtrl.PlayRV(Status => {
                if(Status == RewardVideoStatus.fail)
                {
                    CloseWindow();
                }
            });
        }

        public override void ShowBanner(BannerType bannerType, float bannerHeight)
        {
            base.ShowBanner(bannerType, bannerHeight);
            // Resets the layout first, so any banner type other than Top or Bottom leaves the
            // dialog in its normal position.
            bannerAdapterMove.SetNormal();
            switch (bannerType)
            {
                case BannerType.Top:
                    bannerAdapterMove.SetBannerSite(CallaVik.View.Data.BannerUISite.Top, bannerHeight);
                    break;
                case BannerType.Bottom:
                    bannerAdapterMove.SetBannerSite(CallaVik.View.Data.BannerUISite.Down, bannerHeight);
                    break;
            }
        }

        public override void CloseBanner()
        {
            // Restores the normal layout before the base class closes the banner.
            bannerAdapterMove.SetNormal();
            base.CloseBanner();
        }
    }
}
