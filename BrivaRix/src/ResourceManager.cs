/*
 * Loads every asset under the Resources folders Textures, Effects, Prefabs and TextData into four
 * static dictionaries keyed by name. Other classes read these pools with the indexer, so a missing
 * key throws KeyNotFoundException. Each pool is cleared before it is refilled, so Init can run
 * again without leaving stale entries. Each TextData asset is JSON mapping text keys to
 * TextDataConfig, and each config is converted to a TextData with its colour, style, anchor and
 * font resolved.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 资源管理：图片、特效、预制体和文字数据
/// </summary>
public static class ResourceManager
{
    public static Dictionary<string, Sprite> TexturePool = new Dictionary<string, Sprite>();
    public static Dictionary<string, GameObject> EffectPool = new Dictionary<string, GameObject>();
    public static Dictionary<string, GameObject> PrefabPool = new Dictionary<string, GameObject>();
    public static Dictionary<string, TextData> TextDataPool = new Dictionary<string, TextData>();

    /// <summary>
    /// 从Resources加载全部资源
    /// </summary>
    public static void Init()
    {
        TexturePool.Clear();
        foreach (Sprite sprite in Resources.LoadAll<Sprite>("Textures"))
            TexturePool[sprite.name] = sprite;
        EffectPool.Clear();
        foreach (GameObject effect in Resources.LoadAll<GameObject>("Effects"))
            EffectPool[effect.name] = effect;
        PrefabPool.Clear();
        foreach (GameObject prefab in Resources.LoadAll<GameObject>("Prefabs"))
            PrefabPool[prefab.name] = prefab;
        TextDataPool.Clear();
        // All TextData files share one pool, so a key repeated in a later file replaces the
        // earlier entry.
        foreach (TextAsset asset in Resources.LoadAll<TextAsset>("TextData"))
        {
            Dictionary<string, TextDataConfig> configs = JsonConvert.DeserializeObject<Dictionary<string, TextDataConfig>>(asset.text);
            foreach (var config in configs)
                TextDataPool[config.Key] = config.Value.ToTextData();
        }
    }

    /// <summary>
    /// 文字数据的配置格式
    /// </summary>
    class TextDataConfig
    {
        public string Value;
        public string FontColor;
        public int FontSize;
        public string FontStyle;
        public string TextAnchor;
        public string TextFont;

        public TextData ToTextData()
        {
            // Fields left empty keep the TextData defaults: white colour, the first enum values
            // and a null font.
            TextData data = new TextData { Value = Value, FontSize = FontSize };
            if (!string.IsNullOrEmpty(FontColor))
                data.FontColor = ParseColor(FontColor);
            if (!string.IsNullOrEmpty(FontStyle))
                data.FontStyle = (FontStyle)Enum.Parse(typeof(FontStyle), FontStyle);
            if (!string.IsNullOrEmpty(TextAnchor))
                data.TextAnchor = (TextAnchor)Enum.Parse(typeof(TextAnchor), TextAnchor);
            if (!string.IsNullOrEmpty(TextFont))
                data.TextFont = Resources.Load<Font>("Font/" + TextFont);
            return data;
        }

        /// <summary>
        /// "#RRGGBB" 或 "#RRGGBBAA"
        /// </summary>
        static Color ParseColor(string hex)
        {
            hex = hex.TrimStart('#');
            // For example, "#FF8000" trims to six digits, gets alpha 255 and gives
            // (255,128,0,255), while "#FF800080" gives alpha 128. Fewer than six digits makes
            // Substring throw.
            byte a = hex.Length >= 8 ? Convert.ToByte(hex.Substring(6, 2), 16) : (byte)255;
            return new Color32(Convert.ToByte(hex.Substring(0, 2), 16), Convert.ToByte(hex.Substring(2, 2), 16), Convert.ToByte(hex.Substring(4, 2), 16), a);
        }
    }
}
