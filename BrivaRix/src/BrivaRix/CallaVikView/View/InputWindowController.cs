/*
 * Builds the letter input items, lays them out in centred rows, refreshes and reorders them, and
 * types out a guide tip one letter at a time. Init takes one pooled item per GameGridInputData and
 * places item i through GetPosition. GetPosition uses GetIndex to find the item's row and column,
 * then the one-axis GetPosition to centre it on each axis. The static Count, set in Init, decides
 * cell scale through GetScale, so it must be set before any position is computed. InitCtrl must
 * run before the first Update, which queries the view controller that InitCtrl stores.
 */
using BrivaRix.HiBase.Common;
using BrivaRix.CallaVik.WordBound;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BrivaRix.CallaVikView.View
{
    public class InputWindowController : MonoBehaviour
    {
        /// <summary>
        /// 最大列数  
        /// </summary>
        private const int COLUMN = 6;
        /// <summary>
        /// 物品大小
        /// </summary>
        private const float COLUMN_SIZE = 105.0f;
        /// <summary>
        /// x间隙大小
        /// </summary>
        private const float COLUMN_SPACE_SIZE_X = 16.0f;
        /// <summary>
        /// y间隙大小
        /// </summary>
        private const float COLUMN_SPACE_SIZE_Y = 16.0f;
        [SerializeField]
        private GameObject inputPrefab;
        [SerializeField]
        private Image imageBG;
        private WordBoundPlayViewController viewCtrl;
        private List<GameGridInputData> datas;
        [SerializeField]
        private RectTransform inputItemPoint;
        private List<InputItem> inputItems = new List<InputItem>();
        private IWordBound2UIController playController;
        private Vector3 startPosition;
        /// <summary>
        /// Anchor for the item area when the level has a guide. InitCtrl saves the original anchor
        /// first so MyDestroy can put it back.
        /// </summary>
        private Vector3 GUIDE_POSITION = new Vector3(0, -91f, 0);
        /// <summary>
        /// Set by InitCtrl. MyDestroy restores startPosition only when this is set, so a window
        /// that was never initialised keeps its anchor.
        /// </summary>
        private bool init;
        [SerializeField]
        private Text tipText;
        /// <summary>
        /// Number of steps the guide tip has typed. Clean and Input reset it so the tip types out
        /// again from the start.
        /// </summary>
        private int index = 0;
        private string info;
        private float timer = 0;
        private const float TimeCD = 0.03f;
        /// <summary>
        /// Item count from the latest Init. It is static so the static GetScale and GetSize can
        /// read it, and every instance shares it.
        /// </summary>
        public static int Count;

        public void InitCtrl(WordBoundPlayViewController ctrl, IWordBound2UIController playController)
        {
            startPosition = inputItemPoint.anchoredPosition3D;

            init = true;
            if (playController.IsHasGuide() == true)
            {
                inputItemPoint.anchoredPosition3D = GUIDE_POSITION;
            }

            this.playController = playController;
            viewCtrl = ctrl;
            imageBG.sprite = BoundResourcesManager.GetSprite(SpriteType.InputBigBG);
            imageBG.type = Image.Type.Sliced;
        }

        public void IsLock(bool isLock)
        {
            for (int i = 0; i < inputItems.Count; i++)
            {
                inputItems[i].IsLock(isLock);
            }
        }

        /// <summary>
        /// Each frame the tip is shown and typed only while touch is allowed, a hint should play
        /// and a hint letter exists. Otherwise the tip is hidden and cleared, but index keeps its
        /// value.
        /// </summary>
        public void Update()
        {
            if (viewCtrl.IsCanTouch()&&IsNeedPlayHint()&&IsHasHintLetter())
            {
                    tipText.gameObject.SetAct(true);
                    TapLetter();
            }
            else
            {
                tipText.gameObject.SetAct(false);
                tipText.text = string.Empty;
            }

        }

        public void Clean()
        {
            index = 0;
        }


        /// <summary>
        /// The tip is formatted with the current hint letter on every frame. Every TimeCD seconds,
        /// index grows by one and the shown prefix is rebuilt. The loop appends info[i] before
        /// testing index &lt; i, so it keeps index + 2 characters: after the first step (index 1)
        /// three characters show, and each later step adds one until the whole string is shown.
        /// </summary>
        private void TapLetter()
        {
            info = string.Format(BoundResourcesManager.GetText(TextContentType.GuideTip), viewCtrl.GetInputInfo().Letter);
            if (index < info.Length)
            {
                timer += Time.deltaTime;
                if (timer > TimeCD)
                {
                    index++;
                    string typed = string.Empty;
                    for (int i = 0; i < info.Length; i++)
                    {
                        typed += info[i];
                        if (index < i)
                        {
                            break;
                        }
                    }

                    tipText.text = typed;

                    timer = 0;
                }
            }
        }

        /// <summary>
        /// Returns the first item whose current letter matches, or null when none does. With
        /// repeated letters, only the first match in list order is found.
        /// </summary>
        public RectTransform GetInputGrid(char letter)
        {
            InputItem input = null;
            for (int i = 0; i < inputItems.Count; i++)
            {
                if (inputItems[i].GetCurLetter() == letter)
                {
                    input = inputItems[i];
                    break;
                }
            }

            if (input != null)
            {
                return input.GetComponent<RectTransform>();
            }

            return null;
        }


        public void Init(List<GameGridInputData> datas)
        {
            #region 初始化
            // Count is set before any item is placed, because GetPosition reads it through
            // GetScale.
            Count = datas.Count;
            this.datas = datas;
            for (int i = 0; i < inputItems.Count; i++)
            {
                Destroy(inputItems[i].gameObject);
            }
            inputItems.Clear();
            for (int i = 0; i < datas.Count; i++)
            {
                //添加一个
                GameObject go = BoundResourcesManager.GetObj(inputPrefab);
                InputItem input = go.GetComponent<InputItem>();
                go.transform.SetParent(inputItemPoint);
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
                go.name = "InputItem_" + datas[i].InputGridID;
                input.SetIndex(i);
                input.SetController(this);
                // Position depends on the total count as well as the index, since the row split
                // and the centring both use it.
                input.SetPosition(GetPosition(i, datas.Count));
                input.SetInfo(datas[i]);
                inputItems.Add(input);
            }
            #endregion
            //刷新
            Refresh(datas);

            // Above 10 items the whole area shrinks to 0.84. At the same point GetScale drops from
            // 1.1 to 1 and GetIndex moves to six items per row.
            if (datas.Count > 10)
            {
                this.inputItemPoint.localScale = new Vector3(0.84f, 0.84f, 0.84f);
            }
            else
            {
                this.inputItemPoint.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Pairs items and data by index, so datas must hold at least as many entries as there are
        /// items, in the same order.
        /// </summary>
        public void Refresh(List<GameGridInputData> datas)
        {
            this.datas = datas;
            for (int i = 0; i < inputItems.Count; i++)
            {
                inputItems[i].RefreshState(datas[i]);
            }
        }

        public InputItem GetInstance(List<InputItem> datas, int id)
        {
            InputItem item = null;
            for (int i = 0; i < datas.Count; i++)
            {
                if (datas[i].CurData.GameCharData.ID == id)
                {
                    item = datas[i];
                    break;
                }
            }

            return item;
        }

        /// <summary>
        /// Rebuilds the item list in the order of the new data by matching GameCharData.ID, then
        /// moves each item to the slot for its new index. Each ID in datas must match an existing
        /// item; otherwise GetInstance yields null for that slot.
        /// </summary>
        public void Shuffle(List<GameGridInputData> datas)
        {
            //创建一个inputItems
            List<InputItem> newItem = new List<InputItem>();
            //根据下标创建新的
            for (int i = 0; i < datas.Count; i++)
            {
                newItem.Add(GetInstance(inputItems, datas[i].GameCharData.ID));
            }
            this.datas = datas;
            inputItems = newItem;

            for (int i = 0; i < inputItems.Count; i++)
            {
                inputItems[i].MovePosition(GetPosition(i, datas.Count));
                inputItems[i].RefreshState(datas[i]);
            }
        }

        public void StopShuffle()
        {
            for (int i = 0; i < inputItems.Count; i++)
            {
                inputItems[i].StopMove();
            }
        }

        public GuideHintLetter IsHintLetter(GameGridInputData gameGridInputData)
        {
            return viewCtrl.IsHintLetter(gameGridInputData);
        }

        public bool IsHasHintLetter()
        {
            return viewCtrl.IsHasHintLetter();
        }

        public bool IsNeedPlayHint()
        {
            return viewCtrl.IsNeedPlayHint();
        }

        /// <summary>
        /// Puts back the anchor moved for the guide, lets each item tear itself down, then clears
        /// the list.
        /// </summary>
        public void MyDestroy()
        {
            if (init)
                inputItemPoint.anchoredPosition3D = startPosition;
            for (int i = 0; i < inputItems.Count; i++)
            {
                inputItems[i].MyDestroy();
            }

            inputItems.Clear();
        }

        public void Input(GameGridInputData input)
        {
            index = 0;
            viewCtrl.Input(input);
        }

        #region 位置获取，适配物品栏
        /// <summary>
        /// 获取输入框特效
        /// </summary>
        /// <param name="index">输入框下标</param>
        /// <param name="max">最大的输入框</param>
        /// <returns></returns>
        public Vector3 GetPosition(int index, int max)
        {
            Vector3 pos = Vector3.zero;
            int[] indexs = GetIndex(index, max);
            pos.x = GetPosition(indexs[0], indexs[1], GetSize(), COLUMN_SPACE_SIZE_X * GetScale());
            pos.y = -GetPosition(indexs[2], indexs[3], GetSize(), COLUMN_SPACE_SIZE_Y * GetScale());
            return pos;
        }

        /// <summary>
        /// Returns {column in row, items in that row, row index, row count}. A row holds up to 5
        /// items when max is 10 or less, and 6 otherwise. Rows are filled from the last one up with
        /// ceil(remaining / rows left), so lower rows get any extra. For max 7 there are two rows:
        /// row 2 gets 4 and row 1 gets 3. Index 4 skips the 3 items of row 1 and lands at column 1
        /// of 4 in row index 1, giving {1, 4, 1, 2}.
        /// </summary>
        public int[] GetIndex(int index, int max)
        {
            MaxCount = max <= 10 ? 5 : 6;
            int[] indexs = new int[4];
            // max is divided by the float MaxCount, so Ceil sees the fraction: 7 / 5 = 1.4 becomes
            // 2 rows.
            int row = (int)Mathf.Ceil(max / MaxCount);//总行数
            Dictionary<int, int> datas = new Dictionary<int, int>();//具体每一行的个数
            int maxAll = max;
            for (int i = row; i > 0; i--)
            {
                int curColumMax = (int)Mathf.Ceil(maxAll / (float)i);
                maxAll -= curColumMax;
                datas[i] = curColumMax;
            }

            int rolumIndex = index;//当前的列
            int curRowMax = 0;
            int curRow = 0;
            for (int i = 1; i <= datas.Count; i++)
            {
                if (rolumIndex - datas[i] <= -1)
                {
                    curRowMax = datas[i];
                    curRow = i - 1;
                    break;
                }
                else
                {
                    rolumIndex -= datas[i];
                }
            }

            indexs[0] = rolumIndex;
            indexs[1] = curRowMax;
            indexs[2] = curRow;
            indexs[3] = row;

            return indexs;
        }

        /// <summary>
        /// Offset of a slot from the centre of a line of total slots, where one step is cellsize
        /// plus space. For an even total of 4 the centre is at 2.5, so index 1 sits at -0.5 steps.
        /// For an odd total of 3 the centre is slot 2, so index 0 sits at -1 step and the middle
        /// slot at 0. With 7 items and scale 1.1 a step is 115.5 + 17.6 = 133.1, so item 4 ({1, 4,
        /// 1, 2}) lands at x = -66.55 and, after the y negation, y = -66.55.
        /// </summary>
        public float GetPosition(int index, int total, float cellsize, float space)
        {
            float pos = 0;

            if (total % 2 == 0)
            {
                int realIndex = index + 1;
                float min = total / 2 + 0.5f;
                pos = (realIndex - min) * (cellsize + space);
            }
            else
            {
                int realIndex = index + 1;
                int middle = (total + 1) / 2;
                if (realIndex != middle)
                {
                    pos = (realIndex - middle) * (cellsize + space);
                }
                else
                {
                    pos = 0;
                }
            }

            return pos;
        }

        /// <summary>
        /// Cells are 1.1 times larger when 10 or fewer items are laid out, and unscaled above that.
        /// Both the cell size and the spacing use this factor.
        /// </summary>
        public static float GetScale()
        {
            if (Count > 10)
            {
                return 1f;

            }
            else
            {
                return 1.10f;
            }
        }

        public static float GetSize()
        {
            return GetScale() * COLUMN_SIZE;
        }
        /// <summary>
        /// Overwritten by every GetIndex call, so COLUMN is only its starting value.
        /// </summary>
        private float MaxCount = COLUMN;
        #endregion
    }
}
