// Stands in for the HiStudioGames SDK: remote parameters, answered from Resources/AppParams.json.
using System.Collections.Generic;
using HiStudioGames.App;

namespace HiStudioGames.Utils
{
    public static class DataStorage
    {
        private static Dictionary<string, string> appParams;

        /// <summary>
        /// The value stored under key in the category, or defaultValue where it is absent.
        /// </summary>
        public static string GetString(string category, string key, string defaultValue)
        {
            if (appParams == null)
                appParams = SdkFiles.Read<Dictionary<string, string>>("AppParams.json");
            string value;
            return category == AppService.CATEG_APPPARAMS && appParams.TryGetValue(key, out value) ? value : defaultValue;
        }
    }
}
