// Stand-in for Unity's Social API on its local platform (sign-in and leaderboards): sign-in always succeeds at once,
// reported scores are kept per board in memory, and showing the leaderboard UI is only counted.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser { get; private set; } = new LocalUser();

		// Scores reported while signed in, per leaderboard id, oldest first (host hook).
		public static readonly Dictionary<string, List<long>> Scores = new Dictionary<string, List<long>>();

		// How many times the leaderboard UI was asked for (host hook).
		public static int LeaderboardShownCount;

		// As on Unity's local platform, a score needs a signed-in user; otherwise the callback answers false.
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!localUser.authenticated)
			{
				callback?.Invoke(false);
				return;
			}
			board = board ?? "";
			if (!Scores.TryGetValue(board, out List<long> list))
			{
				Scores[board] = list = new List<long>();
			}
			list.Add(score);
			callback?.Invoke(true);
		}

		public static void ShowLeaderboardUI()
		{
			LeaderboardShownCount++;
		}

		// A new launch: nobody signed in, no scores, the UI never shown.
		internal static void Reset()
		{
			localUser = new LocalUser();
			Scores.Clear();
			LeaderboardShownCount = 0;
		}

		sealed class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				callback?.Invoke(true);
			}
		}
	}
}
