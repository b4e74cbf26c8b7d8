// Stand-in for Unity's Social API (sign-in, leaderboards, achievements): a local user signs in at once; reported
// scores and achievements are kept for the session and printed when their screen is shown.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }
			public string userName { get { return "Local Player"; } }
			public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
		}

		static LocalUser user = new LocalUser();
		static Dictionary<string, long> scores = new Dictionary<string, long>();
		static Dictionary<string, double> achievements = new Dictionary<string, double>();

		public static ILocalUser localUser { get { return user; } }

		// a leaderboard keeps the best score reported to it
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!user.authenticated) { callback(false); return; }
			long best;
			if (!scores.TryGetValue(board, out best) || score > best) scores[board] = score;
			callback(true);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!user.authenticated) { callback(false); return; }
			double old;
			if (!achievements.TryGetValue(achievementID, out old) || progress > old) achievements[achievementID] = progress;
			callback(true);
		}

		public static void ShowLeaderboardUI()
		{
			Engine.Print("Leaderboards:" + (scores.Count == 0 ? " none" : ""));
			foreach (KeyValuePair<string, long> pair in scores) Engine.Print("  " + pair.Key + ": " + pair.Value);
		}

		public static void ShowAchievementsUI()
		{
			Engine.Print("Achievements:" + (achievements.Count == 0 ? " none" : ""));
			foreach (KeyValuePair<string, double> pair in achievements) Engine.Print("  " + pair.Key + ": " + pair.Value + "%");
		}
	}
}
