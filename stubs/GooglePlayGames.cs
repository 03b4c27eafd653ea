// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): a local user signs in
// at once; achievements and scores are printed as reported, and the UIs print what they would show.
using System;
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}
}

namespace GooglePlayGames
{
	public class LocalUser
	{
		public bool authenticated;
	}

	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; private set; }
		public LocalUser localUser = new LocalUser();

		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();
		public static PlayGamesPlatform Activate() => Instance;

		public void Authenticate(Action<bool> callback)
		{
			localUser.authenticated = true;
			Engine.Log("Play Games: signed in");
			callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Engine.Log("Play Games: progress " + achievementID + " " + progress);
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Engine.Log("Play Games: score " + board + " " + score);
			callback(true);
		}

		public void ShowAchievementsUI() => Engine.Log("Play Games: achievements UI");
		public void ShowLeaderboardUI() => Engine.Log("Play Games: leaderboards UI");
	}
}
