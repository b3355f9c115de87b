/*
 * Keeps one static WindowData template for each window prefab, holding its resource path and its
 * UIType (full window or dialog). Each getter builds a new WindowData that copies only Path and
 * UIType from its template and attaches the caller's data. The shared templates are therefore
 * never handed out, and a caller's UIData never touches them. The guide window getter sets no
 * UIData.
 */
using BrivaRix.UIFramework;

public class PlayViewManager

{ 
    private static WindowData GameUIWindowData = new WindowData()
    {
     Path = "UIPrefabs/PlayUI/PlayUI",
     UIType = UIType.UIWindowType,
     UIData = null,
    };

    private static WindowData GuideUIWindowData = new WindowData()
    {
        Path = "UIPrefabs/GuideUI/GuideLayer",
        UIType = UIType.UIWindowType,
    };

    private static WindowData ExtraUIWindowData = new WindowData()
    {
        Path = "UIPrefabs/ExtraUI/ExtraUI",
        UIType = UIType.UIDialogType,
        UIData = null,
    };

    private static WindowData LevelCompleteUIWindowData = new WindowData()
    {
        Path = "UIPrefabs/LevelCompleteUI/LevelCompleteUI",
        UIType = UIType.UIDialogType,
        UIData = new BrivaRix.NorteFen.View.Data.LevelCompleteUIData(),
    };

    private static WindowData RVTipUIWindowData = new WindowData()
    {
        Path = "UIPrefabs/RVTip/RVTip",
        UIType = UIType.UIDialogType,
        UIData = new RVTipUIData(),
    };

    /// <summary>
    /// A new object is built on each call so that two open windows, or a close request, never share
    /// or overwrite each other's UIData.
    /// </summary>
    public static WindowData GetGameUIWindowData(GameMainUIData uiData)
    {
        return new WindowData()
        {
            Path = GameUIWindowData.Path,
            UIType = GameUIWindowData.UIType,
            UIData = uiData,
        };
    }

    public static WindowData GetGuideUIWindowData()
    {
        return new WindowData()
        {
            Path = GuideUIWindowData.Path,
            UIType = GuideUIWindowData.UIType,
        };
    }

    public static WindowData GetExtraUIWindowData(ExtraUIData uiData)
    {
        return new WindowData()
        {
            Path = ExtraUIWindowData.Path,
            UIType = ExtraUIWindowData.UIType,
            UIData = uiData,
        };
    }

    /// <summary>
    /// RVTipController uses this both to open the dialog and, with an empty data object, to close
    /// it.
    /// </summary>
    public static WindowData GetRVTipUIWindowData(RVTipUIData uiData)
    {
        return new WindowData()
        {
            Path = RVTipUIWindowData.Path,
            UIType = RVTipUIWindowData.UIType,
            UIData = uiData,
        };
    }
    
    public static WindowData GetLevelCompleteUIWindowData(BrivaRix.NorteFen.View.Data.LevelCompleteUIData uiData)
    {
        return new WindowData()
        {
            Path = LevelCompleteUIWindowData.Path,
            UIType = LevelCompleteUIWindowData.UIType,
            UIData = uiData,
        };
    }
}
