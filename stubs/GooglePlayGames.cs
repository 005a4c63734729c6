// Stand-in for the Google Play Games plug-in, a sign-in service that can't be had here: signing in
// always succeeds, and it keeps each leaderboard's best score and the unlocked achievements.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum Gravity { BOTTOM }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameClient { }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        bool authenticated;
        readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
        readonly List<string> achievements = new List<string>();

        /// <summary>
        /// Unlike the plug-in's single shared instance, this gives a new signed-out platform
        /// whenever none is active, which lets a test make one on which every report fails.
        /// </summary>
        public static PlayGamesPlatform Instance => Social.Active as PlayGamesPlatform ?? new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            var platform = Instance;
            Social.Active = platform;
            return platform;
        }

        public ILocalUser localUser => this;

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public void SetGravityForPopups(BasicApi.Gravity gravity) { }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated)
                bestScores[board] = Math.Max(score, bestScores.GetValueOrDefault(board));
            callback(authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated && progress >= 100 && !achievements.Contains(achievementID))
                achievements.Add(achievementID);
            callback(authenticated);
        }

        public void ShowLeaderboardUI(string board) => Debug.Log("Leaderboard " + board + ": best score " + bestScores.GetValueOrDefault(board));

        public void ShowAchievementsUI() => Debug.Log("Achievements unlocked: " + string.Join(", ", achievements));
    }
}
