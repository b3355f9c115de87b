using BrivaRix.CallaVik.WordBound;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BrivaRix.CallaVikView.View
{
    /// <summary>
    /// The record rows: one row of RecordItems per word kept, as many rows as the word has letters.
    /// </summary>
    public class RecordWindowController : MonoBehaviour
    {
        private const float SPACE_SIZE = 8.0f;

        [SerializeField]
        private GameObject recordPrefab;
        [SerializeField]
        private RectTransform recordItemPoint;
        [SerializeField]
        private Image imageBG;

        private List<RecordItem> recordItems = new List<RecordItem>();
        private int wordLength;

        /// <summary>
        /// Old items go back to the pool before the wordLength x wordLength grid is placed.
        /// </summary>
        public void Init(WordBoundPlayViewController ctrl, List<GameRecordData> datas, int wordLength)
        {
            MyDestroy();
            this.wordLength = wordLength;
            imageBG.sprite = BoundResourcesManager.GetSprite(SpriteType.RecordBigBG);
            float size = WordBoundPlayViewController.GetSize();
            for (int row = 0; row < wordLength; row++)
            {
                for (int column = 0; column < wordLength; column++)
                {
                    GameObject go = BoundResourcesManager.GetObj(recordPrefab);
                    go.transform.SetParent(recordItemPoint);
                    go.transform.localScale = Vector3.one;
                    go.transform.localRotation = Quaternion.identity;
                    RecordItem item = go.GetComponent<RecordItem>();
                    item.Init(ctrl);
                    Vector3 pos = new Vector3((column - (wordLength - 1) / 2.0f) * (size + SPACE_SIZE), -row * (size + SPACE_SIZE), 0);
                    item.SetPosition(pos, row == wordLength - 1);
                    recordItems.Add(item);
                }
            }
            Refresh(datas, false);
        }

        /// <summary>
        /// Fills the rows from the top, newest first; rows without data show their blocks only.
        /// </summary>
        public void Refresh(List<GameRecordData> datas, bool isAdd)
        {
            for (int row = 0; row < wordLength; row++)
            {
                GameRecordData data = row < datas.Count ? datas[row] : null;
                for (int column = 0; column < wordLength; column++)
                {
                    GameGridRecordData grid = data != null ? data.GridDatas[column] : null;
                    recordItems[row * wordLength + column].RefreshData(grid);
                }
            }
        }

        public void MyDestroy()
        {
            for (int i = 0; i < recordItems.Count; i++)
            {
                recordItems[i].MyDestroy();
            }
            recordItems.Clear();
        }
    }
}
