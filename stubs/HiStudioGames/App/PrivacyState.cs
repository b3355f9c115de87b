// Stands in for the HiStudioGames SDK: the player's answer to the privacy popup.
namespace HiStudioGames.App
{
    public enum PrivacyState
    {
        None,
        Agree,
    }
}
