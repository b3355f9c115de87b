// Stands in for Facebook sign-in: signs in a local user, remembered in PlayerPrefs.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        private const string LoginKey = "FB_LoggedIn";

        public static bool IsLoggedIn { get { return PlayerPrefs.GetInt(LoginKey, 0) > 0; } }

        public static void LogIn(Action<bool> onDone)
        {
            PlayerPrefs.SetInt(LoginKey, 1);
            PlayerPrefs.Save();
            Console.WriteLine("[FB] signed in as local user");
            onDone(true);
        }
    }
}
