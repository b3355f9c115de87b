// Stands in for the HiStudioGames SDK: app id and channel (Resources/AppSettings.json), privacy state (PlayerPrefs).
using System;
using HiStudioGames.Common;
using HiStudioGames.Utils;
using UnityEngine;

namespace HiStudioGames.App
{
    public static class AppService
    {
        /// <summary>
        /// DataStorage category of the remote parameters.
        /// </summary>
        public const string CATEG_APPPARAMS = "AppParams";

        private const string PrivacyKey = "HiStudioGames_PrivacyState";

        private class AppSettings
        {
            public string AppId = string.Empty;
            public DistChannels DistChannels = DistChannels.GooglePlay;
        }

        private static AppSettings settings;

        private static AppSettings Settings
        {
            get
            {
                if (settings == null)
                    settings = SdkFiles.Read<AppSettings>("AppSettings.json");
                return settings;
            }
        }

        public static string AppId { get { return Settings.AppId; } }

        /// <summary>
        /// The channel of AppSettings.json, or the one named by the environment variable BRIVARIX_CHANNEL.
        /// </summary>
        public static DistChannels DistChannels
        {
            get
            {
                DistChannels channel;
                string name = Environment.GetEnvironmentVariable("BRIVARIX_CHANNEL");
                if (!string.IsNullOrEmpty(name) && Enum.TryParse(name, true, out channel))
                    return channel;
                return Settings.DistChannels;
            }
        }

        public static PrivacyState GetPrivacyState()
        {
            return (PrivacyState)PlayerPrefs.GetInt(PrivacyKey, (int)PrivacyState.None);
        }

        public static void SetPrivacyState(PrivacyState state)
        {
            PlayerPrefs.SetInt(PrivacyKey, (int)state);
            PlayerPrefs.Save();
        }
    }
}
