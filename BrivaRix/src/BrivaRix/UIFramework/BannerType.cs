/*
 * Where the banner sits; Up and Down are aliases with the same values as Top and Bottom.
 */
namespace BrivaRix.UIFramework
{
    /// <summary>
    /// Banner位置
    /// </summary>
    public enum BannerType
    {
        Top,
        Bottom,
        Up = Top,
        Down = Bottom
    }
}
