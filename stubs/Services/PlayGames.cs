// Stand-in for the Google Play Games plugin (GooglePlayGames): headless, signs in a stand-in
// player, prints instead of showing screens and records reported progress.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        // Makes Play Games the platform behind UnityEngine.Social.
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

        // Last progress reported per achievement id (for tests).
        public readonly Dictionary<string, double> ReportedProgress = new Dictionary<string, double>();

        public ILocalUser localUser { get { return user; } }

        public void ShowAchievementsUI() { Debug.Log("[Play Games] achievements screen opened"); }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Debug.Log("[Play Games] leaderboard screen opened: " + leaderboardId);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            ReportedProgress[achievementID] = progress;
            Debug.Log("[Play Games] progress reported: " + achievementID + " = " + progress);
            if (callback != null) callback(true);
        }
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("[Play Games] signed in: Stand-in Player");
            if (callback != null) callback(true);
        }
    }
}

// Compile-only types named by src/GooglePlayGames/IClientImpl.cs.
namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration { }
    public enum CommonStatusCodes { }
    public class PlayerStats { }
    public enum Gravity { }
}

// Imported by src/HostGame.cs but unused; a namespace needs a type to exist.
namespace GooglePlayGames.BasicApi.Multiplayer
{
    internal static class Placeholder { }
}

namespace GooglePlayGames.Native.PInvoke
{
    public abstract class PlatformConfiguration { }
    public interface TokenClient { }
}
