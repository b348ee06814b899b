// Stand-in for Prime31's Play Game Services plug-in: one local player signs in; best scores, unlocked achievements,
// event counts and quest progress are kept in PlayGames.json in the data folder, as Google's servers keep them. The
// quests are the ones in PlayGamesQuests.json beside this file; showQuestList plays the player's part in Google's quest
// screen: it claims a completed quest's reward, or else accepts an open quest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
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

		internal static void raiseQuestAccepted(GPGQuest quest)
		{
			if (questListLauncherAcceptedQuestEvent != null)
			{
				questListLauncherAcceptedQuestEvent(quest);
			}
		}

		internal static void raiseQuestCompleted(GPGQuest quest)
		{
			if (questCompletedEvent != null)
			{
				questCompletedEvent(quest);
			}
		}

		internal static void raiseQuestClaimed(GPGQuestMilestone milestone)
		{
			if (questClaimedRewardsForQuestMilestoneEvent != null)
			{
				questClaimedRewardsForQuestMilestoneEvent(milestone);
			}
		}
	}

	// A quest as the game's console defines it: the event that counts towards its one milestone, the target, the reward.
	class QuestDefinition
	{
		public string name { get; set; }
		public string eventId { get; set; }
		public long target { get; set; }
		public string reward { get; set; }
	}

	// What Google's servers keep for the player.
	class PlayerState
	{
		public Dictionary<string, long> bestScores { get; set; } = new Dictionary<string, long>();
		public List<string> unlocked { get; set; } = new List<string>();
		public Dictionary<string, long> eventCounts { get; set; } = new Dictionary<string, long>();
		// The accepted quests, by name: the count of their event since they were accepted.
		public Dictionary<string, long> questCounts { get; set; } = new Dictionary<string, long>();
		public List<string> claimedQuests { get; set; } = new List<string>();
	}

	public static class PlayGameServices
	{
		const string playerId = "LocalPlayer";

		static bool signedIn;
		static readonly List<QuestDefinition> quests = JsonSerializer.Deserialize<List<QuestDefinition>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayGamesQuests.json")));
		static readonly string stateFile = Path.Combine(Application.persistentDataPath, "PlayGames.json");
		static readonly PlayerState state = File.Exists(stateFile) ? JsonSerializer.Deserialize<PlayerState>(File.ReadAllText(stateFile)) : new PlayerState();

		static void Keep()
		{
			File.WriteAllText(stateFile, JsonSerializer.Serialize(state));
		}

		static GPGQuest Quest(QuestDefinition quest)
		{
			long count;
			state.questCounts.TryGetValue(quest.name, out count);
			return new GPGQuest { name = quest.name, currentMilestone = new GPGQuestMilestone { rewardData = quest.reward, currentCount = Math.Min(count, quest.target), targetCount = quest.target } };
		}

		public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews)
		{
			Debug.Log("PlayGameServices.init " + clientId);
		}

		/// <summary>
		/// Signs in the one local player.
		/// </summary>
		public static void authenticate()
		{
			// Sign-in succeeds at once, and authenticationSucceededEvent fires before this call
			// returns; the real plug-in signs in through Google and answers later through
			// GPGManager.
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
			Debug.Log("PlayGameServices: leaderboard " + leaderboardId + ": " + (state.bestScores.TryGetValue(leaderboardId, out score) ? playerId + " " + score : "no scores"));
		}

		public static void showAchievements()
		{
			Debug.Log("PlayGameServices: achievements unlocked: " + string.Join(", ", state.unlocked));
		}

		public static void showQuestList()
		{
			if (!signedIn)
			{
				Debug.Log("PlayGameServices.showQuestList: not signed in");
				return;
			}
			QuestDefinition completed = quests.FirstOrDefault(q => !state.claimedQuests.Contains(q.name) && state.questCounts.GetValueOrDefault(q.name) >= q.target);
			if (completed != null)
			{
				state.claimedQuests.Add(completed.name);
				Keep();
				GPGManager.raiseQuestClaimed(Quest(completed).currentMilestone);
				return;
			}
			QuestDefinition open = quests.FirstOrDefault(q => !state.questCounts.ContainsKey(q.name));
			if (open == null)
			{
				Debug.Log("PlayGameServices: quest list: no open quest");
				return;
			}
			state.questCounts[open.name] = 0;
			Keep();
			GPGManager.raiseQuestAccepted(Quest(open));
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
			if (!state.bestScores.TryGetValue(leaderboardId, out best) || score > best)
			{
				state.bestScores[leaderboardId] = score;
				Keep();
			}
		}

		public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
		{
			// Only the local player's best score comes back, and the time scope, social and window
			// arguments are ignored; the real plug-in loads the leaderboard's scores from Google's
			// servers.
			List<GPGScore> scores = new List<GPGScore>();
			long best;
			if (state.bestScores.TryGetValue(leaderboardId, out best))
			{
				scores.Add(new GPGScore { playerId = playerId, leaderboardId = leaderboardId, value = best });
			}
			// The scores are raised before this call returns, where the real plug-in answers
			// asynchronously.
			GPGManager.raiseLoadScoresSucceeded(scores);
		}

		public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
		{
			if (!signedIn)
			{
				Debug.Log("PlayGameServices.unlockAchievement: not signed in");
				return;
			}
			if (!state.unlocked.Contains(achievementId))
			{
				state.unlocked.Add(achievementId);
				Keep();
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
			// Only unlocked achievements are listed, all with state 0; the real plug-in lists
			// every achievement of the game, revealed and hidden ones included, each with its
			// state.
			List<GPGAchievementMetadata> list = new List<GPGAchievementMetadata>();
			foreach (string id in state.unlocked)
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
			state.eventCounts.TryGetValue(eventId, out count);
			state.eventCounts[eventId] = count + steps;
			// The event advances the milestone of each accepted quest it counts for, up to its target.
			List<QuestDefinition> advanced = quests.Where(q => q.eventId == eventId && state.questCounts.ContainsKey(q.name) && state.questCounts[q.name] < q.target).ToList();
			foreach (QuestDefinition quest in advanced)
			{
				state.questCounts[quest.name] += steps;
			}
			Keep();
			foreach (QuestDefinition quest in advanced.Where(q => state.questCounts[q.name] >= q.target))
			{
				GPGManager.raiseQuestCompleted(Quest(quest));
			}
		}

		public static void loadAllEvents()
		{
			List<GPGEvent> events = new List<GPGEvent>();
			foreach (KeyValuePair<string, long> pair in state.eventCounts)
			{
				events.Add(new GPGEvent { eventId = pair.Key, value = pair.Value });
			}
			GPGManager.raiseAllEventsLoaded(events);
		}
	}
}
