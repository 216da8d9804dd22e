// Stand-in for the Google Play Games sign-in service, which can't be reached here: Activate makes
// it Social.Active; signing in succeeds unless signInFails is set (the failure path); reported
// achievements are kept in memory and come back from LoadAchievements.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        internal static PlayGamesPlatform instance;

        /// <summary>Stand-in setting: the next sign-ins fail.</summary>
        public static bool signInFails;
        public static bool DebugLogEnabled;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlayGamesPlatform();
                }
                return instance;
            }
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public override void Authenticate(Action<bool> _callback)
        {
            authenticated = !signInFails;
            _callback(authenticated);
        }

        public bool IsAuthenticated()
        {
            return authenticated;
        }

        public void SignOut()
        {
            authenticated = false;
        }
    }
}
