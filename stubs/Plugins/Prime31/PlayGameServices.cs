// Stand-in for Prime31's Play Game Services plug-in: one local player signs in; scores, achievements and events are kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public enum GPGLeaderboardTimeScope
	{
		AllTime
	}

	public class GPGScore
	{
		public string playerId;
		public string leaderboardId;
		public long value;
	}

	public class GPGAchievementMetadata
	{
		public string achievementId;
		/// <summary>
		/// 0 unlocked, 1 revealed, 2 hidden.
		/// </summary>
		public int state;
	}

	public class GPGEvent
	{
		public string eventId;
		public long value;
	}

	public class GPGQuestMilestone
	{
		public string rewardData;
		public long currentCount;
		public long targetCount;
	}

	public class GPGQuest
	{
		public string name;
		public GPGQuestMilestone currentMilestone;
	}

	public static class GPGManager
	{
		public static event Action<string> authenticationSucceededEvent;
		public static event Action<string> authenticationFailedEvent;
		public static event Action<GPGQuestMilestone> questClaimedRewardsForQuestMilestoneEvent;
		public static event Action<GPGQuest> questCompletedEvent;
		public static event Action<GPGQuest> questListLauncherAcceptedQuestEvent;
		public static event Action<List<GPGEvent>> allEventsLoadedEvent;
		public static event Action<List<GPGScore>> loadScoresSucceededEvent;

		internal static void raiseAuthenticationSucceeded(string playerId)
		{
			if (authenticationSucceededEvent != null)
			{
				authenticationSucceededEvent(playerId);
			}
		}

		internal static void raiseAllEventsLoaded(List<GPGEvent> events)
		{
			if (allEventsLoadedEvent != null)
			{
				allEventsLoadedEvent(events);
			}
		}

		internal static void raiseLoadScoresSucceeded(List<GPGScore> scores)
		{
			if (loadScoresSucceededEvent != null)
			{
				loadScoresSucceededEvent(scores);
			}
		}
	}

	public static class PlayGameServices
	{
		const string playerId = "LocalPlayer";

		static bool signedIn;
		static readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
		static readonly List<string> unlocked = new List<string>();
		static readonly Dictionary<string, long> eventCounts = new Dictionary<string, long>();

		public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews)
		{
			Debug.Log("PlayGameServices.init " + clientId);
		}

		/// <summary>
		/// Signs in the one local player.
		/// </summary>
		public static void authenticate()
		{
			signedIn = true;
			Debug.Log("PlayGameServices: signed in as " + playerId);
			GPGManager.raiseAuthenticationSucceeded(playerId);
		}

		public static bool isSignedIn()
		{
			return signedIn;
		}

		public static void signOut()
		{
			signedIn = false;
			Debug.Log("PlayGameServices: signed out");
		}

		public static void showLeaderboard(string leaderboardId)
		{
			long score;
			Debug.Log("PlayGameServices: leaderboard " + leaderboardId + ": " + (bestScores.TryGetValue(leaderboardId, out score) ? playerId + " " + score : "no scores"));
		}

		public static void showAchievements()
		{
			Debug.Log("PlayGameServices: achievements unlocked: " + string.Join(", ", unlocked));
		}

		public static void showQuestList()
		{
			Debug.Log("PlayGameServices: quest list: no quests");
		}

		/// <summary>
		/// Keeps the player's best score on the leaderboard.
		/// </summary>
		public static void submitScore(string leaderboardId, long score, string scoreTag)
		{
			if (!signedIn)
			{
				Debug.Log("PlayGameServices.submitScore: not signed in");
				return;
			}
			long best;
			if (!bestScores.TryGetValue(leaderboardId, out best) || score > best)
			{
				bestScores[leaderboardId] = score;
			}
		}

		public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
		{
			List<GPGScore> scores = new List<GPGScore>();
			long best;
			if (bestScores.TryGetValue(leaderboardId, out best))
			{
				scores.Add(new GPGScore { playerId = playerId, leaderboardId = leaderboardId, value = best });
			}
			GPGManager.raiseLoadScoresSucceeded(scores);
		}

		public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
		{
			if (!signedIn)
			{
				Debug.Log("PlayGameServices.unlockAchievement: not signed in");
				return;
			}
			if (!unlocked.Contains(achievementId))
			{
				unlocked.Add(achievementId);
				if (showsCompletionNotification)
				{
					Debug.Log("PlayGameServices: achievement unlocked " + achievementId);
				}
			}
		}

		/// <summary>
		/// Lists the unlocked achievements (state 0).
		/// </summary>
		public static List<GPGAchievementMetadata> getAllAchievementMetadata()
		{
			List<GPGAchievementMetadata> list = new List<GPGAchievementMetadata>();
			foreach (string id in unlocked)
			{
				list.Add(new GPGAchievementMetadata { achievementId = id, state = 0 });
			}
			return list;
		}

		public static void incrementEvent(string eventId, int steps)
		{
			if (!signedIn)
			{
				Debug.Log("PlayGameServices.incrementEvent: not signed in");
				return;
			}
			long count;
			eventCounts.TryGetValue(eventId, out count);
			eventCounts[eventId] = count + steps;
		}

		public static void loadAllEvents()
		{
			List<GPGEvent> events = new List<GPGEvent>();
			foreach (KeyValuePair<string, long> pair in eventCounts)
			{
				events.Add(new GPGEvent { eventId = pair.Key, value = pair.Value });
			}
			GPGManager.raiseAllEventsLoaded(events);
		}
	}
}
