using BrivaRix.HiBase.Common;
using BrivaRix.CallaVik.WordBound;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BrivaRix.CallaVikView.View
{
    /// <summary>
    /// The answer slots: one per letter, showing the typed letter or the hinted one, with the
    /// current-input mark; tapping a filled slot takes the letters back from there.
    /// </summary>
    public class ShowWindowController : MonoBehaviour
    {
        private const float SPACE_SIZE = 12.0f;

        [SerializeField]
        private GameObject showPrefab;
        [SerializeField]
        private RectTransform showItemPoint;
        [SerializeField]
        private Image imageBG;

        private WordBoundPlayViewController viewCtrl;
        private List<ComponentBindTool> showItems = new List<ComponentBindTool>();
        private List<GameGridShowData> datas = new List<GameGridShowData>();

        public void InitCtrl(WordBoundPlayViewController ctrl)
        {
            viewCtrl = ctrl;
            imageBG.sprite = BoundResourcesManager.GetSprite(SpriteType.ShowBigBG);
        }

        /// <summary>
        /// Old slots go back to the pool before one slot per letter is placed in a centred row.
        /// </summary>
        public void Init(List<GameGridShowData> datas, int wordLength)
        {
            MyDestroy();
            ShowItem(true);
            float size = WordBoundPlayViewController.GetSize();
            for (int i = 0; i < wordLength; i++)
            {
                GameObject go = BoundResourcesManager.GetObj(showPrefab);
                go.transform.SetParent(showItemPoint);
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
                go.name = "ShowItem_" + i;
                go.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((i - (wordLength - 1) / 2.0f) * (size + SPACE_SIZE), 0, 0);
                int index = i;
                Button btn = go.GetComponent<Button>();
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(() => OnItemClick(index));
                showItems.Add(go.GetComponent<ComponentBindTool>());
            }
            Refresh(datas, false);
        }

        /// <summary>
        /// Marks the slot the next letter goes to; an index past the last slot marks none.
        /// </summary>
        public void SetCurInput(int index)
        {
            for (int i = 0; i < showItems.Count; i++)
            {
                showItems[i].GetTransform("CurInput").gameObject.SetAct(i == index);
            }
        }

        /// <summary>
        /// A typed letter shows in the normal style, a hinted one not yet typed in the hint style.
        /// </summary>
        public void Refresh(List<GameGridShowData> datas, bool isAni)
        {
            this.datas = datas;
            for (int i = 0; i < showItems.Count; i++)
            {
                GameGridShowData data = datas[i];
                Text text = showItems[i].GetText("Letter");
                TextData textData = BoundResourcesManager.GetTextData(TextContentType.ShowGridNormal);
                if (data.GameCharData != null)
                {
                    text.text = GameUtil.GetChar(data.GameCharData.LetterID).ToString();
                }
                else if (data.HintData != null)
                {
                    text.text = data.HintData.CharData.Letter.ToString();
                    textData = BoundResourcesManager.GetTextData(TextContentType.ShowGridHint);
                }
                else
                {
                    text.text = string.Empty;
                }
                text.color = textData.FontColor;
                text.fontSize = textData.FontSize;
                text.fontStyle = textData.FontStyle;
                text.alignment = textData.TextAnchor;
                text.font = textData.TextFont;
                showItems[i].GetImage("BG").sprite = BoundResourcesManager.GetSprite(SpriteType.ShowLetterBG);
            }
        }

        public void CleanAni(int index, List<GameGridShowData> datas)
        {
            Refresh(datas, false);
        }

        /// <summary>
        /// The found word: every slot turns to the correct card.
        /// </summary>
        public void RefreshScaleAnimation(List<GameGridShowData> datas)
        {
            Refresh(datas, false);
            for (int i = 0; i < showItems.Count; i++)
            {
                showItems[i].GetImage("BG").sprite = BoundResourcesManager.GetSprite(SpriteType.ShowTipBG);
            }
        }

        /// <summary>
        /// A row that is no word: every slot turns to the wrong card until the next refresh.
        /// </summary>
        public void RefreshWrongAnimation(List<GameGridShowData> datas)
        {
            Refresh(datas, false);
            for (int i = 0; i < showItems.Count; i++)
            {
                showItems[i].GetImage("BG").sprite = BoundResourcesManager.GetSprite(SpriteType.InputNotUseBG);
            }
        }

        public void ShowItem(bool show)
        {
            showItemPoint.gameObject.SetAct(show);
        }

        /// <summary>
        /// World position of a slot, where the hint card flies to.
        /// </summary>
        public Vector3 GetItemPosition(int showId)
        {
            return showItems[showId].transform.position;
        }

        public SettleViewData GetViewData()
        {
            return new SettleViewData();
        }

        /// <summary>
        /// Only a slot holding a typed letter takes letters back.
        /// </summary>
        private void OnItemClick(int index)
        {
            if (datas[index].GameCharData != null)
            {
                viewCtrl.Clean(index);
            }
        }

        public void MyDestroy()
        {
            for (int i = 0; i < showItems.Count; i++)
            {
                BoundResourcesManager.PutObj(showItems[i].gameObject);
            }
            showItems.Clear();
        }
    }
}
