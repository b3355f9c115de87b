/// <summary>
/// 游戏进度存档: the current and the furthest level's boards, and the guide's progress.
/// </summary>
public class SaveData
{
    public LevelSaveData LevelMaxSaveData;
    public LevelSaveData LevelCurSaveData;
    public GuideSaveData GuideSaveData;
}

/// <summary>
/// 关卡存档: the board string of PlayController2UI.GetSaveData and the time spent on it.
/// </summary>
public class LevelSaveData
{
    public string PlaySave;
    public float PlayTime;
    public int LevelID;
}
