/*
 * Maps the play screen's sprite, particle and text enums to asset names, then fetches them from
 * ResourceManager's texture, effect and text-data pools; the font is loaded lazily on first use.
 * All state is static and shared. Init loads the font once. InitController and CurLevelID must be
 * set before any call that reads the level's chapter: GetBackgroundSprite, GetBackgroundEffect,
 * GetBackgroundType and the theme-dependent cases of GetSprite. A failed sprite lookup logs and
 * rethrows, a failed particle lookup logs and returns null, and the background lookups return null
 * when nothing is pooled under the chapter's background id.
 */
using BrivaRix.HiBase.Common;
using System;
using UnityEngine;

namespace BrivaRix.CallaVikView.View
{
    public static class BoundResourcesManager
    {
        /// <summary>
        /// This path is passed to Resources.Load, so it is relative to a Resources folder.
        /// Resources.Load yields null when no Font is found there, and GetFont then returns null.
        /// </summary>
        private const string FONT_PATH = "Font/Font";

        /// <summary>
        /// Makes Init load the font once per run. InitFont can still be called directly to replace
        /// the font.
        /// </summary>
        private static bool isInit = false;
        /// <summary>
        /// Level whose chapter config decides the background sprite, effect and theme. The chapter
        /// is resolved from this id on every such call, so set it before those lookups and change
        /// it when the level changes.
        /// </summary>
        public static int CurLevelID { get; set; }
        /// <summary>
        /// Supplies level and chapter data to the background and theme lookups. It stays null until
        /// InitController runs, so that call must come before them.
        /// </summary>
        private static PlayController playController;
        /// <summary>
        /// R_012_Font
        /// </summary>
        private static Font font;

        /// <summary>
        /// Only the first call loads the font. GetSprite, GetParticle and GetFont call this
        /// themselves, so callers need not.
        /// </summary>
        public static void Init()
        {
            if (!isInit)
            {
                InitFont(FONT_PATH);
                isInit = true;
            }
        }

        public static void InitController(PlayController tempPlayController)
        {
            playController = tempPlayController;
        }

        /// <summary>
        /// Resolves the pool key for the sprite type, then indexes the texture pool. Several types
        /// share one asset: RecordNoLatterBG, ShowLetterBG and InputNommalBG all map to the same
        /// default card. Renaming that asset therefore changes every type that uses it.
        /// </summary>
        public static Sprite GetSprite(SpriteType type)
        {
            Init();
            string sprName = string.Empty;
            switch (type)
            {
                case SpriteType.RecordNoLatterBG:
                    sprName = "GameUI_Card_Bg_Dufault_Bound";
                    break;
                case SpriteType.RecordLetterNotCorrectPosBG:
                    sprName = "GameUI_Card_Bg_Half_Bound";
                    break;
                case SpriteType.RecordLetterCorrectBG:
                    sprName = "GameUI_Card_Bg_Correct_Bound";
                    break;
                case SpriteType.CommonBlack1:
                    sprName = "GameUI_Bg_White";
                    break;
                case SpriteType.CommonBlack2:
                    // This case depends on the theme: a light background gets the black
                    // translucent card and a dark one the white card. It reads the level's
                    // chapter, so it needs InitController and CurLevelID set first. For any other
                    // theme value no name is chosen here.
                    if (GetBackgroundType() == BackgroundType.Light)
                    {
                        sprName = "GameUI_Card_Bg_Black_Transparent";
                    }
                    else if (GetBackgroundType() == BackgroundType.Dark)
                    {
                        sprName = "GameUI_Card_Bg_White_Transparent";
                    }
                    break;
                case SpriteType.ShowLetterBG:
                    sprName = "GameUI_Card_Bg_Dufault_Bound";
                    break;
                case SpriteType.InputNotUseBG:
                    sprName = "GameUI_Card_Bg_Wrong_Bound";
                    break;
                case SpriteType.InputNommalBG:
                    sprName = "GameUI_Card_Bg_Dufault_Bound";
                    break;
                case SpriteType.InputBigBG:
                    // Same light/dark split as CommonBlack2, applied to the large input board.
                    if (GetBackgroundType() == BackgroundType.Light)
                    {
                        sprName = "GameUI_GameBoard_Black_Transparent";
                    }
                    else if (GetBackgroundType() == BackgroundType.Dark)
                    {
                        sprName = "GameUI_GameBoard_White_Transparent";
                    }
                    break;
                case SpriteType.RecordBigBG:
                    sprName = "GameUI_AnswerBoard";
                    break;
                case SpriteType.RecordMiniBG:
                    sprName = "GameUI_Card_Bg_Gray";
                    break;
                case SpriteType.ShowBigBG:
                    sprName = "GameUI_AnswerBoard";
                    break;
                case SpriteType.ShowTipBG:
                    sprName = "GameUI_Card_Bg_Correct_Bound";
                    break;
                case SpriteType.Hint:
                    sprName = "GameUI_Hint_Btn";
                    break;
                case SpriteType.Shuffle:
                    sprName = "GameUI_Shuffle_Btn";
                    break;
                case SpriteType.MaskImage:
                    sprName = "GameUI_Card_Block_Cover_Bound";
                    break;
                case SpriteType.HandPointUp:
                    sprName = "GuideUI_PointUp";
                    break;
                case SpriteType.HandPointDown:
                    sprName = "GuideUI_PointDown";
                    break;
                default:
                    break;
            }

            Sprite sprite = null;
            // Any failure in this lookup is logged with the key and rethrown. A missing sprite
            // therefore reaches the caller as an exception, not as a null sprite.
            try
            {
                sprite = ResourceManager.TexturePool[sprName];
            }
            catch (Exception)
            {
                Debug.LogError("找不到图片:    "+sprName);
                throw;

            }

            return sprite;
        }

        /// <summary>
        /// Each call instantiates a new copy of the pooled effect prefab, and the caller owns the
        /// returned transform and must destroy it. If the lookup or the instantiation fails, the
        /// name is logged and null is returned instead.
        /// </summary>
        public static Transform GetParticle(ParticleType type)
        {
            Init();
            string particleName = string.Empty;
            switch (type)
            {
                case ParticleType.Wrong:
                    particleName = "PlayUI_Block_Error_01";
                    break;
                case ParticleType.Show:
                    particleName = "PlayUI_Block_Correct_01";
                    break;
                case ParticleType.ShowExistExtraWord:
                    particleName = "PlayUI_Block_Correct_02";
                    break;
                case ParticleType.HintAni:
                    particleName = "PlayUI_Hint_01";
                    break;
                case ParticleType.Hint:
                    particleName = "PlayUI_HintTips_01";
                    break;

                case ParticleType.CurInput:
                    particleName = "PlayUI_BlockArrow";
                    break;
                // Current reuses the same prefab as Show.
                case ParticleType.Current:
                    particleName = "PlayUI_Block_Correct_01";
                    break;
                case ParticleType.ClickEffect:
                    particleName = "Guide_ClickWithHand_Effect_01";
                    break;
                case ParticleType.ArrowEffect:
                    particleName = "Guide_Arrow_Effect_01";
                    break;
                case ParticleType.RVEffect:
                    particleName = "PlayUI_RewardVideo_01";
                    break;
                default:
                    break;
            }

            try
            {
                GameObject go = GameObject.Instantiate(ResourceManager.EffectPool[particleName]);
                return go.transform;
            }
            catch (Exception)
            {
                Debug.LogError("不包含当前特效:" + particleName);
                return null;

            }
        }

        /// <summary>
        /// Loads synchronously and overwrites any font loaded earlier. It does not set isInit, so
        /// if Init has not yet run, its first call loads from FONT_PATH again and replaces the font
        /// set here.
        /// </summary>
        public static void InitFont(string path)
        {
            font = Resources.Load<Font>(path);
        }

        public static Font GetFont()
        {
            Init();
            return font;
        }

        /// <summary>
        /// Returns only the Value string of the text data for the type.
        /// </summary>
        public static string GetText(TextContentType type)
        {
            return GetTextData(type).Value;
        }

        /// <summary>
        /// Unlike the sprite and particle getters, this method does not call Init and has no
        /// try/catch. A failed lookup is not logged here and goes straight to the caller.
        /// </summary>
        public static TextData GetTextData(TextContentType type)
        {
            string textName = string.Empty;
            switch (type)
            {
                case TextContentType.WrongTipContent:
                    textName = "PlayUI_BoundWrongWordTip";
                    break;
                case TextContentType.UnuseTitle:
                    textName = "PlayUI_BoundUnuseTitle";
                    break;
                case TextContentType.UnuseContent:
                    textName = "PlayUI_BoundUnuseContent";
                    break;
                case TextContentType.WrongSiteTitle:
                    textName = "PlayUI_BoundWrongSiteTitle";
                    break;
                case TextContentType.WrongSiteContent:
                    textName = "PlayUI_BoundWrongSiteContent";
                    break;
                case TextContentType.CorrectTitle:
                    textName = "PlayUI_BoundCorrectTitle";
                    break;
                case TextContentType.CorrectContent:
                    textName = "PlayUI_BoundCorrectContent";
                    break;
                case TextContentType.ShowGridNormal:
                    textName = "PlayUI_BoundShowGrid";
                    break;
                case TextContentType.ShowGridHint:
                    textName = "PlayUI_BoundShowGridHint";
                    break;
                case TextContentType.RVTipContent:
                    textName = "PlayUI_BoundWatchVideoContent";
                    break;
                case TextContentType.TipNormal:
                    textName = "PlayUI_BoundInputGrid";
                    break;
                case TextContentType.TipUnuse:
                    textName = "PlayUI_BoundInputUnusedGrid";
                    break;
                case TextContentType.GuideTip:
                    textName = "PlayUI_BoundGuideUIConentText";
                    break;
                case TextContentType.RecordRight:
                    textName = "PlayUI_BoundRecordGridRight";
                    break;
                case TextContentType.RecordWrong:
                    textName = "PlayUI_BoundRecordGridUnuse";
                    break;
                case TextContentType.RecordWrongSite:
                    textName = "PlayUI_BoundRecordGridWrongSite";
                    break;
                default:
                    break;
            }
            return ResourceManager.TextDataPool[textName];
        }

        /// <summary>
        /// 背景图获取
        /// </summary>
        /// <returns></returns>
        public static Sprite GetBackgroundSprite()
        {
            Sprite sprite = null;

            // Resolves the level, then its chapter, and uses the chapter config's BgId as the
            // texture key. The ContainsKey check makes a missing background return null rather
            // than fail.
            LevelData tempLevelData = playController.GetLevelData(CurLevelID);
            ChapterBaseInfo tempChapter = playController.GetChapterData(tempLevelData);
            if (ResourceManager.TexturePool.ContainsKey(tempChapter.config.BgId))
            {
                sprite = ResourceManager.TexturePool[tempChapter.config.BgId];
            }
            return sprite;
        }

        /// <summary>
        /// The same BgId keys the effect pool, so one chapter id can select both a background
        /// sprite and an effect. Each call instantiates a fresh copy that the caller must destroy,
        /// or returns null when no effect is pooled under that id.
        /// </summary>
        public static GameObject GetBackgroundEffect()
        {
            LevelData tempLevelData = playController.GetLevelData(CurLevelID);
            ChapterBaseInfo tempChapter = playController.GetChapterData(tempLevelData);
            GameObject temp = null;
            if (ResourceManager.EffectPool.ContainsKey(tempChapter.config.BgId))
            {
                temp = ResourceManager.EffectPool[tempChapter.config.BgId];
            }
            GameObject go = null;
            if (temp != null)
            {
                go = GameObject.Instantiate(temp);
            }

            return go;

        }

        /// <summary>
        /// 背景图类型获取
        /// </summary>
        /// <returns></returns>
        public static BackgroundType GetBackgroundType()
        {
            // The chapter's ThemeType value is cast straight to the enum, so its numbers must match the
            // enum members.
            LevelData tempLevelData = playController.GetLevelData(CurLevelID);
            ChapterBaseInfo tempChapter = playController.GetChapterData(tempLevelData);

            return (BackgroundType)tempChapter.config.ThemeType;
        }

        #region 物品栏初始化获取物品逻辑


        /// <summary>
        /// Takes an instance for the given prefab from GameObjectPoolManager. Objects taken here
        /// are handed back through PutObj, which passes them to GameObjectPoolManager.Recycle.
        /// </summary>
        public static GameObject GetObj(GameObject obj)
        {
            return GameObjectPoolManager.GetObj(obj);
        }

        public static void PutObj(GameObject obj)
        {
            GameObjectPoolManager.Recycle(obj);
        }



        #endregion
    }
}
