// Stand-in for Unity's Social API (UnityEngine.SocialPlatforms): Social routes to the active
// platform; Local keeps the player's sign-in and reported achievements in memory; GameCenterPlatform
// resets them. No store or achievement server is reached.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active;

        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void LoadAchievements(Action<IAchievement[]> _callback) { Active.LoadAchievements(_callback); }
        public static void ReportProgress(string _id, double _progress, Action<bool> _callback) { Active.ReportProgress(_id, _progress, _callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
    }

    public interface ILocalUser
    {
        string userName { get; }
        void Authenticate(Action<bool> _callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void LoadAchievements(Action<IAchievement[]> _callback);
        void ReportProgress(string _id, double _progress, Action<bool> _callback);
        void ShowAchievementsUI();
    }

    public class Local : ISocialPlatform, ILocalUser
    {
        class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
        }

        internal Dictionary<string, double> achievements = new Dictionary<string, double>();
        protected bool authenticated;

        public ILocalUser localUser { get { return this; } }
        public string userName { get { return authenticated ? "Player" : ""; } }

        public virtual void Authenticate(Action<bool> _callback)
        {
            authenticated = true;
            _callback(true);
        }

        public void LoadAchievements(Action<IAchievement[]> _callback)
        {
            _callback(achievements.Select(a => (IAchievement)new Achievement { id = a.Key, percentCompleted = a.Value }).ToArray());
        }

        public void ReportProgress(string _id, double _progress, Action<bool> _callback)
        {
            Debug.Log("[social] reported " + _id + " at " + _progress + "%");
            achievements[_id] = _progress;
            _callback(authenticated);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("[social] achievements: " + achievements.Count);
            foreach (KeyValuePair<string, double> a in achievements)
            {
                Debug.Log("[social]   " + a.Key + " " + a.Value + "%");
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public class GameCenterPlatform : Local
    {
        public static void ResetAllAchievements(Action<bool> _callback)
        {
            ((Local)Social.Active).achievements.Clear();
            _callback(true);
        }

        /// <summary>
        /// The body is empty, so the flag changes nothing here, whereas on iOS Unity uses it to
        /// show or hide Game Center's banner when an achievement completes.
        /// </summary>
        public static void ShowDefaultAchievementCompletionBanner(bool _value)
        {
        }
    }
}
