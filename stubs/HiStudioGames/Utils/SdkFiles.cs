// Stands in for the HiStudioGames SDK: reads the SDK's data files shipped with the game.
using System;
using System.IO;
using Newtonsoft.Json;

namespace HiStudioGames.Utils
{
    /// <summary>
    /// The SDK's files live under the build output's Resources folder (AppSettings.json, AppParams.json, IAPCatalog.json).
    /// </summary>
    internal static class SdkFiles
    {
        internal static T Read<T>(string fileName)
        {
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", fileName)));
        }
    }
}
