/*
 * Shows one cell of the guess-record grid. Init stores the play view controller, loads the three
 * state sprites and applies the controller's scale to the content and to blockBG. RefreshData
 * names and shows the cell, then picks its sprite and text style from the record's state, or hides
 * the cell when given null. SetPosition decides where blockBG lives: for rows other than the last
 * it is lifted to the grandparent as first sibling, so it draws behind the grid. MyDestroy moves
 * blockBG back under the cell so both return together to BoundResourcesManager.PutObj.
 */
using BrivaRix.HiBase.Common;
using BrivaRix.CallaVik.WordBound;
using UnityEngine;
using UnityEngine.UI;

namespace BrivaRix.CallaVikView.View
{
    public class RecordItem : MonoBehaviour
    {
        /// <summary>
        /// The name format uses RecordGridID, so a grid ID of 7 gives "RecordItem_7".
        /// </summary>
        public const string RECORD_ITEM_NAME = "RecordItem_{0}";

        [SerializeField]
        private Image image;
        [SerializeField]
        private Text txt;
        [SerializeField]
        private RectTransform rect;
        [SerializeField]
        private RectTransform scaleRect;
        [SerializeField]
        private Image blockBG;

        private Sprite cur;
        private Sprite wrong;
        private Sprite wrongPos;
        private Font font;
        private GameGridRecordData gridData;
        private WordBoundPlayViewController viewCtrl;
        [SerializeField]
        private Transform tipPoint;
        [SerializeField]
        private GuideCellController guideCellCtroller;

        public void Init(WordBoundPlayViewController ctrl)
        {
            viewCtrl = ctrl;
            cur = BoundResourcesManager.GetSprite(SpriteType.RecordLetterCorrectBG);
            wrongPos = BoundResourcesManager.GetSprite(SpriteType.RecordLetterNotCorrectPosBG);
            wrong = BoundResourcesManager.GetSprite(SpriteType.RecordNoLatterBG);
            blockBG.sprite = BoundResourcesManager.GetSprite(SpriteType.CommonBlack2);
            var scale = WordBoundPlayViewController.GetScale();
            scaleRect.localScale = new Vector3(scale, scale, scale);
            blockBG.transform.localScale = new Vector3(scale, scale, scale);
        }

        public void RefreshData(GameGridRecordData data)
        { 
            gridData = data;
            // Runs before the null check because RefreshFontStyle checks gridData itself.
            RefreshFontStyle();
            if (data != null)
            {
                gameObject.name = string.Format(RECORD_ITEM_NAME, data.RecordGridID);
                gameObject.SetActive(true);
                txt.text = GameUtil.GetChar(data.GameCharData.LetterID).ToString();
                // RIGHT uses the correct sprite, WRONG_POS the wrong-position sprite and WRONG the
                // no-letter sprite.
                switch (data.GridState)
                {
                    case RecordState.RIGHT:
                        image.sprite = cur;
                        break;
                    case RecordState.WRONG_POS:
                        image.sprite = wrongPos;
                        break;
                    case RecordState.WRONG:
                        image.sprite = wrong;
                        break;
                }
            }
            else
            {
                // If SetPosition has already moved blockBG to the grandparent, it stays visible
                // here even though the cell itself is hidden.
                blockBG.gameObject.SetActive(true);
                gameObject.SetActive(false);
            }
            RefreshGuideCellID();
        }

        private void RefreshFontStyle()
        {
            if (gridData != null)
            {
                // Each of the three RecordState cases maps to its own TextData (RecordRight,
                // RecordWrongSite or RecordWrong), which then sets all the text properties.
                TextData textData = null;
                switch (gridData.GridState)
                {
                    case RecordState.RIGHT:
                        textData = BoundResourcesManager.GetTextData(TextContentType.RecordRight);
                        break;
                    case RecordState.WRONG_POS:
                        textData = BoundResourcesManager.GetTextData(TextContentType.RecordWrongSite);
                        break;
                    case RecordState.WRONG:
                        textData = BoundResourcesManager.GetTextData(TextContentType.RecordWrong);
                        break;
                }
                txt.font = textData.TextFont;
                txt.fontSize = textData.FontSize;
                txt.alignment = textData.TextAnchor;
                txt.fontStyle = textData.FontStyle;
                txt.color = textData.FontColor;
            }
        }

        public void RefreshGuideCellID()
        {
            if(gridData != null && guideCellCtroller != null && gridData.GameCharData != null)
            {
                guideCellCtroller.GuideId = gridData.GameCharData.Letter.ToString();
            }
        }

        public void ShowTip()
        {
            // The record guide is finished before the data check, so even an empty cell completes
            // it.
            viewCtrl.FinishRecordGuide();
            if (gridData != null)
            {
                // The tip is placed at tipPoint's world position and worded by this cell's state.
                viewCtrl.ShowTip(tipPoint.position, gridData.GridState);
            }
        }

        public void SetPosition(Vector3 pos, bool isLastLine)
        {
            if (rect != null)
            {
                rect.anchoredPosition3D = pos;
            }
            if (!isLastLine)
            {
                // Moving the background two levels up and making it the first sibling makes it
                // render before, and so behind, the other children there.
                blockBG.transform.SetParent(transform.parent.parent);
                blockBG.transform.SetAsFirstSibling();
            }
            else {
                // Only the last row hides its background.
                blockBG.gameObject.SetActive(false);
            }
        }

        public void SetReleadPosition(Transform parentTransform,Vector3 pos) 
        { 
            // Snaps the cell to the parent's world position first, then adds pos to the resulting
            // anchored position as an offset.
            transform.position = parentTransform.position;
            rect.anchoredPosition3D = rect.anchoredPosition3D + pos;
        }

        public void MyDestroy()
        {
            gridData = null;
            // Puts blockBG back under the cell and turns it on, so a reused cell starts with its
            // background attached.
            blockBG.transform.SetParent(transform);
            blockBG.gameObject.SetActive(true);
            BoundResourcesManager.PutObj(gameObject);
        }
    }
}
