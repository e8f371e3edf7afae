// Stand-in for the Google Play Games plugin: sign-in asked through the open dialogs, achievements and leaderboards kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi.SavedGame { enum SavedGameSource { } }

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		public readonly bool savedGamesEnabled;

		PlayGamesClientConfiguration(bool savedGames) { savedGamesEnabled = savedGames; }

		public class Builder
		{
			bool m_SavedGames;

			public Builder EnableSavedGames() { m_SavedGames = true; return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(m_SavedGames); }
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public bool completed { get { return percentCompleted >= 100d; } }
			public int steps = -1;

			public override string ToString() { return id + " " + (steps >= 0 ? steps + " steps" : percentCompleted + "%"); }
		}

		public static bool DebugLogEnabled;
		static PlayGamesPlatform s_Instance;

		static PlayGamesPlatform()
		{
			Engine.resetting += () =>
			{
				DebugLogEnabled = false;
				s_Instance = null;
			};
		}

		public static PlayGamesPlatform Instance { get { return s_Instance ?? (s_Instance = new PlayGamesPlatform()); } }

		/// <summary>
		/// The configuration is ignored, unlike the plugin, which keeps it; saved games are never
		/// set up, and any earlier instance is replaced together with its sign-in and records.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { s_Instance = new PlayGamesPlatform(); }

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		bool m_Authenticated;
		string m_DefaultBoard;
		Dictionary<string, Achievement> m_Achievements = new Dictionary<string, Achievement>();
		Dictionary<string, long> m_Scores = new Dictionary<string, long>();

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return m_Authenticated; } }

		public void Authenticate(Action<bool> callback) { Authenticate(callback, false); }

		// A silent sign-in is an account that signed in before; any other asks the user, as the account chooser does.
		public void Authenticate(Action<bool> callback, bool silent)
		{
			if (silent)
				SignedIn(AndroidDialogResult.YES, callback, " (silent)");
			else
				AndroidDialogs.Open("[PlayGames] sign in with Google Play Games? [yes/no]", r => SignedIn(r, callback, ""));
		}

		void SignedIn(AndroidDialogResult answer, Action<bool> callback, string how)
		{
			m_Authenticated = answer == AndroidDialogResult.YES;
			Debug.Log("[PlayGames] " + (m_Authenticated ? "signed in" : "sign-in failed") + how);
			callback(m_Authenticated);
		}

		Achievement Get(string id)
		{
			Achievement a;
			if (!m_Achievements.TryGetValue(id, out a))
				m_Achievements[id] = a = new Achievement { id = id };
			return a;
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			if (!m_Authenticated) { callback(false); return; }
			Achievement a = Get(achievementID);
			a.steps = Math.Max(a.steps, 0) + steps;
			Debug.Log("[PlayGames] achievement " + achievementID + " +" + steps + " steps");
			// Every incremental achievement counts as 100 steps here, so 150 steps give 100%,
			// where the plugin uses each achievement's own total step count.
			a.percentCompleted = Math.Min(a.steps, 100);
			callback(true);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!m_Authenticated) { callback(false); return; }
			Achievement a = Get(achievementID);
			a.percentCompleted = Math.Max(a.percentCompleted, progress);
			Debug.Log("[PlayGames] achievement " + achievementID + " " + progress + "%");
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!m_Authenticated) { callback(false); return; }
			long best;
			Debug.Log("[PlayGames] score " + score + " on " + board);
			if (!m_Scores.TryGetValue(board, out best) || score > best)
				m_Scores[board] = score;
			callback(true);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(m_Authenticated ? new List<IAchievement>(m_Achievements.Values).ToArray() : null);
		}

		public void SetDefaultLeaderboardForUI(string leaderboardId) { m_DefaultBoard = leaderboardId; }

		public void ShowLeaderboardUI()
		{
			var lines = new List<string>();
			foreach (var kv in m_Scores)
				if (m_DefaultBoard == null || kv.Key == m_DefaultBoard)
					lines.Add(kv.Key + ": " + kv.Value);
			Debug.Log("[PlayGames] leaderboard " + (lines.Count > 0 ? string.Join(", ", lines) : "empty"));
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("[PlayGames] achievements: " + (m_Achievements.Count > 0 ? string.Join(", ", m_Achievements.Values) : "none"));
		}
	}
}
