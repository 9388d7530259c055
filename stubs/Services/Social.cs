// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: headless; the engine's own
// platform signs nobody in until a service (Play Games) is made Social.Active.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        // Falls back to the engine's own platform when unset (or reset to null).
        public static ISocialPlatform Active
        {
            get { return active ?? (active = new Local()); }
            set { active = value; }
        }

        public static ILocalUser localUser { get { return Active.localUser; } }

        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ShowAchievementsUI();
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
    }

    // The engine's own platform: no service behind it, so sign-in and reports fail.
    internal sealed class Local : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser { get { return this; } }
        public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }
        public void ShowAchievementsUI() { }
        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (callback != null) callback(false);
        }
    }
}

// Imported by src/ but unused; a namespace needs a type to exist.
namespace UnityEngine.SocialPlatforms.GameCenter
{
    internal static class Placeholder { }
}
