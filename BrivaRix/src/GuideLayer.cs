using System.Collections.Generic;
using BrivaRix.CallaVikView.View;
using BrivaRix.HiBase.Common;
using BrivaRix.UIFramework;
using ConfigDataNameSpace;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The guide layer over the play window: the step's talk and a hand on the cell it names; the
/// cells below still take taps.
/// </summary>
public class GuideLayer : UIWindowBase
{
    [SerializeField]
    private Text talkText;
    [SerializeField]
    private Image hand;

    public override void UIInit(IUIData data)
    {
        base.UIInit(data);
        GuideConfigData guide = Singleton<GuideController>.Instance.CurGuide;
        talkText.text = guide.TalkInfo;
        hand.sprite = BoundResourcesManager.GetSprite(SpriteType.HandPointDown);
        List<GuideCellController> cells = PlayViewController.Instance.GetAllCellGridCard(new List<string> { guide.MoveLayerCellId });
        hand.gameObject.SetAct(cells.Count > 0);
        if (cells.Count > 0)
        {
            hand.transform.position = cells[0].transform.position;
        }
    }
}
