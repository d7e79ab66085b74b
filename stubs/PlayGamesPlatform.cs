// Plain stand-in for Google Play Games (GooglePlayGames.PlayGamesPlatform) as the Social platform.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		// Host API, not Play Games': the sign-in answer, call counts, and the best score per
		// leaderboard and progress per achievement
		public static bool SignInFails;
		public static int SignIns, LeaderboardShows;
		public static readonly Dictionary<string, long> Scores = new();
		public static readonly Dictionary<string, double> Achievements = new();

		internal static bool signedIn;
		static readonly PlayGamesPlatform instance = new();

		public static void Activate()
		{
			Social.Active = instance;
		}

		public ILocalUser localUser => this;

		public bool authenticated => signedIn;

		public void Authenticate(Action<bool> callback)
		{
			SignIns++;
			signedIn = !SignInFails;
			callback(signedIn);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (signedIn && (!Scores.TryGetValue(board, out long best) || score > best))
				Scores[board] = score;
			callback(signedIn);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (signedIn)
				Achievements[achievementID] = progress;
			callback(signedIn);
		}

		public void ShowLeaderboardUI()
		{
			LeaderboardShows++;
			foreach (var s in Scores)
				Debug.Log("Leaderboard " + s.Key + ": " + s.Value);
		}
	}
}
