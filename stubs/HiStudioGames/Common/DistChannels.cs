// Stands in for the HiStudioGames SDK: the store the build is distributed through.
namespace HiStudioGames.Common
{
    public enum DistChannels
    {
        GooglePlay,
        AppleStore,
        IOS = AppleStore,
        WAP,
    }
}
