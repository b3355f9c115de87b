namespace BrivaRix.HiBase.Common
{
    /// <summary>
    /// What the play view hands on for the settle screen.
    /// </summary>
    public class SettleViewData
    {
    }
}
