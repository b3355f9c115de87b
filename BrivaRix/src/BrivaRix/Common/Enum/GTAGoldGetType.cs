/*
 * The source of gained coins, passed to IGameController.AddItem; the guide pays step rewards with
 * GTA_Free.
 */
namespace BrivaRix.Common.Enum
{
    /// <summary>
    /// 获得金币的途径
    /// </summary>
    public enum GTAGoldGetType
    {
        TYPE_IAP,
        TYPE_OTHER,
        GTA_Free
    }
}
