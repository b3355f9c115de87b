namespace BrivaRix.Common.Interface
{
    /// <summary>
    /// 游戏过程控制器
    /// </summary>
    public interface IPlayController
    {
    }
}
