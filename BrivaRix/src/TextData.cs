/*
 * Display settings for one text entry, filled by ResourceManager; colour defaults to white.
 */
using UnityEngine;

/// <summary>
/// 文字数据
/// </summary>
public class TextData
{
    public string Value;
    public Color FontColor = Color.white;
    public int FontSize;
    public FontStyle FontStyle;
    public TextAnchor TextAnchor;
    public Font TextFont;
}
