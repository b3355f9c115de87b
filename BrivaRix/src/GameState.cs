/// <summary>
/// 关卡结果
/// </summary>
public enum GameState
{
    Win,
}
