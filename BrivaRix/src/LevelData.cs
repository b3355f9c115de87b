/// <summary>
/// 关卡数据: the level's id; its chapter is found through LevelShowController.LevelToChapterInfo.
/// </summary>
public class LevelData
{
    public int LevelId;
}
