// Stand-in for Google Play Games (GooglePlayGames), a sign-in service: sign-in always succeeds as a
// local player, scores are kept per board in memory, and a leaderboard is printed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static void Activate() => Social.Active = new PlayGamesPlatform();

        public ILocalUser localUser => this;

        public void Authenticate(Action<bool> callback) => callback(true);

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            foreach (var board in scores.Keys) ShowLeaderboardUI(board);
        }

        public void ShowLeaderboardUI(string board) => Debug.Log("leaderboard " + board + ": " + scores.GetValueOrDefault(board));
    }
}
