/*
 * Drives one letter tile in the input area. SetInfo loads the tile's sprites, binds its button so
 * a click passes CurData to the controller's Input, applies the state style and scale, and hides
 * any hint effect. Every frame, Update asks the controller whether a hint is due and shows a
 * click-effect particle only on the tile whose letter matches the hint. SetController must run
 * before a click or a hint can reach the controller. MovePosition and StopMove share one stored
 * tween for shuffle moves, and MyDestroy clears CurData before handing the object to
 * BoundResourcesManager.PutObj.
 */
using DG.Tweening;
using BrivaRix.HiBase.Common;
using BrivaRix.CallaVik.WordBound;
using UnityEngine;
using UnityEngine.UI;

namespace BrivaRix.CallaVikView.View
{
    public class InputItem : MonoBehaviour
    {
        [SerializeField]
        private Text text;
        [SerializeField]
        private RectTransform rect;
        [SerializeField]
        private Button btn;
        [SerializeField]
        private Image image;
        [SerializeField]
        private RectTransform hintGuide;
        private int index;
        public GameGridInputData CurData { get; private set; }
        private InputWindowController inputCtrl;
        [SerializeField]
        private GameObject lockImage;
        [SerializeField]
        private GuideCellController guideCellCtroller;
        private Sprite normal;
        private Sprite notUse;
        private RectTransform effectRect;
        private DG.Tweening.Tween tween;
        /// <summary>
        /// The normal and notUse sprites are loaded only here, so RefreshState can set the right
        /// background only once SetInfo has run.
        /// </summary>
        public void SetInfo(GameGridInputData data)
        {
            normal = BoundResourcesManager.GetSprite(SpriteType.InputNommalBG);
            notUse = BoundResourcesManager.GetSprite(SpriteType.InputNotUseBG);
            var lockMaskImage = lockImage.GetComponent<Image>();
            lockMaskImage.sprite = BoundResourcesManager.GetSprite(SpriteType.MaskImage);
            // Tints the lock mask white at 40% alpha so the letter shows through.
            lockMaskImage.color = new Color(1, 1, 1, 0.4f);
            CurData = data;
            // RefreshState below replaces this text with the character built from LetterID.
            text.text = data.GameCharData.Letter.ToString();
            // Clears earlier listeners so a reused tile does not fire Input once for every SetInfo
            // call.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(Onclick);
            RefreshState(data);
            transform.localScale = new Vector3(InputWindowController.GetScale(), InputWindowController.GetScale(),InputWindowController.GetScale());
            RefreshGuideCellID();
            // The effect is created lazily, so this only hides a particle left over from earlier
            // use.
            SetEffectState(false);
        }

        public void RefreshGuideCellID()
        {
            if (CurData != null && guideCellCtroller != null && CurData.GameCharData != null)
            {
                guideCellCtroller.GuideId = CurData.GameCharData.Letter.ToString();
            }
        }
        public void Update()
        {
            // The particle is created the first time a hint is due. After that it is turned on or
            // off every frame rather than rebuilt.
            if (inputCtrl != null && inputCtrl.IsNeedPlayHint() && CurData != null) 
            {
                CreateEffect();
                var letterData = inputCtrl.IsHintLetter(CurData);
                // Shows the effect only when the hint is active, its letter equals this tile's
                // letter and it is touchable. For example, hint "A" on tile 'A' with IsCanTouch
                // false stays hidden, and hint "A" on tile 'B' is hidden whatever IsCanTouch is.
                bool show = letterData.IsHint && letterData.Letter == CurData.GameCharData.Letter.ToString()?letterData.IsCanTouch:false;
                SetEffectState(show);

            }
            else
            {
                SetEffectState(false);
            }
        }

        private void CreateEffect()
        {
            if (effectRect == null)
            {
                // Fetches the particle once, parents it under hintGuide and shrinks it to 0.85 so
                // it fits the tile.
                effectRect = BoundResourcesManager.GetParticle(ParticleType.ClickEffect).GetComponent<RectTransform>();
                UITool.SetMyParent(effectRect, hintGuide);
                effectRect.localScale = new Vector3(0.85f,0.85f,0.85f);
            }
        }

        private void SetEffectState(bool state)
        {
            if (effectRect != null)
            {
                effectRect.gameObject.SetAct(state);
            }
        }

        public void SetController(InputWindowController controller)
        {
            inputCtrl = controller;
        }

        public void SetIndex(int index)
        {
            this.index = index;
        }

        public void Onclick()
        {
            inputCtrl.Input(CurData);
        }

        public void RefreshState(GameGridInputData data)
        {
            // Starts from the TipNormal style and switches to TipUnuse when the letter is NOT_USE.
            // Font, size, style, alignment and colour all come from that one TextData.
            TextContentType textType = TextContentType.TipNormal;
            text.text = GameUtil.GetChar(data.GameCharData.LetterID).ToString();
            CurData = data;
            if (data.State == InputState.NOT_USE)
            {
                image.sprite = notUse;
                textType = TextContentType.TipUnuse;
            }
            else
            {
                image.sprite = normal;
            }
            RefreshGuideCellID();
            TextData pData = BoundResourcesManager.GetTextData(textType);
            text.color = pData.FontColor; 
            text.fontSize = pData.FontSize;
            text.fontStyle = pData.FontStyle;
            text.alignment = pData.TextAnchor;
            text.font = pData.TextFont;
        }

        public void SetPosition(Vector3 pos)
        {
            if(rect != null)
            {
                rect.anchoredPosition3D = pos;
            }
        }

        public void MovePosition(Vector3 pos)
        {
            if(rect != null)
            {
                // Keeps the tween so StopMove can kill it. The move lasts the play view's shuffle
                // time.
                tween = rect.DOAnchorPos3D(pos, WordBoundPlayViewController.SHUFFLE_MOVE_TIME);
            }
        }

        public void StopMove()
        {
            // Kills only a tween that is still playing. A finished tween is left alone.
            if(tween != null && tween.IsPlaying())
            {
                tween.Kill();
            }
        }

        public void IsLock(bool isLock)
        {
            lockImage.SetActive(isLock);
        }

        /// <summary>
        /// Returns a space when no data is bound, for example after MyDestroy.
        /// </summary>
        public char GetCurLetter()
        {
            if (CurData == null)
            {
                return ' ';
            }
            return CurData.GameCharData.Letter;
        }

        public void MyDestroy()
        {
            // Clearing CurData makes Update stop checking hints and GetCurLetter return a space
            // while the object sits in the pool.
            CurData = null;
            BoundResourcesManager.PutObj(gameObject);
        }
    }
}
