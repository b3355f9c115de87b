namespace BrivaRix.CallaVik.View.Data
{
    /// <summary>
    /// Where the banner sits, so the play layout can make room for it.
    /// </summary>
    public enum BannerUISite
    {
        None,
        Top,
        Down,
    }
}
