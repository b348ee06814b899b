/*
 * Singleton configuration asset that groups achievement assets by the game event that triggers
 * them and unlocks them through Play Game Services. Initialize hooks the login event and runs the
 * login handler once right away. That handler runs once per session. On the device's first run it
 * silently unlocks every goal already met, then copies the service's achievement states into each
 * asset's IsAchieve flag. After that, each CheckAt method works only while logged in and unlocks,
 * with a toast, the unachieved entries of one list whose Check passes.
 */
using System;
using Prime31;
using System.Collections.Generic;
using UnityEngine;


namespace Vellatix
{
	/// <summary>
	/// This class controls and unlock achievments
	/// </summary>
	public class Achievements : ScriptableObject
	{
		private const string SO_PATH = "Achievements";
		private const string MIGRATE_KEY = "A_WasMigrated";
	
		/// <summary>
		/// Whether an initial checkup for the achievements has already been done 
		/// </summary>
		private static bool isInitialized;
		
		/// <summary>
		/// The instance of the Achievements configuration.
		/// </summary>
		private static Achievements instance;

		/// <summary>
		/// List of achievements for end of level
		/// </summary>
		public List<Achievement> LevelEndList;
	
		/// <summary>
		/// List of achievements for end of multiplayer level
		/// </summary>
		public List<Achievement> MultiplayerLevelEndList;
	
		/// <summary>
		/// Entries evaluated with the finishing position passed to Check(int).
		/// </summary>
		public List<Achievement> PositionLevelEndList;

		/// <summary>
		/// List of achievements for buying a character
		/// </summary>
		public List<Achievement> CharacterShopList;

		/// <summary> 
		/// List of achievements for buying a bike
		/// </summary>
		public List<Achievement> BikeShopList;

		/// <summary>
		/// List of achievements for social network sharing
		/// </summary>
		public List<Achievement> SocialList;



		/***************************************************************************************************************
		* Properties
		***************************************************************************************************************/

		/// <summary>
		/// Gets the instance of this Scriptable Object.
		/// </summary>
		/// <value>
		/// The instance.
		/// </value>
		public static Achievements Instance
		{
			get
			{
				// Load singleton
				if (instance == null)
				{
					// Loaded lazily from Resources and stays null if no asset of this type exists
					// at that path, so every static entry point depends on it.
					instance = Resources.Load(SO_PATH, typeof(Achievements)) as Achievements;
				}

				return instance;
			}
		}



		/// <summary>
		/// Gets a value indicating whether this instance was migrated.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance was migrated; otherwise, <c>false</c>.
		/// </value>
		private bool WasMigrated
		{
			get { return PlayerPrefs.GetInt(MIGRATE_KEY, 0) == 1; } 
			// Saved at once so the one-time silent pass is not repeated after an abrupt exit.
			set { PlayerPrefs.SetInt(MIGRATE_KEY, value ? 1 : 0); PlayerPrefs.Save(); }
		}

		/***************************************************************************************************************
		* Public Methods
		***************************************************************************************************************/

		public static void Initialize()
		{
			// The subscription covers later logins and the direct call covers a session already
			// logged in; the isInitialized guard stops the two from both doing the work.
			Social.GameNetwork.OnLoginSuccess += Instance.OnLoginSuccess;

			Instance.OnLoginSuccess();
		}

		/// <summary>
		/// Unlike the CheckAt methods, this has no login check, and it sends unlocks without a
		/// toast.
		/// </summary>
		public static void ForceSilenceCheck()
		{
			Instance.ForceCheck();
		}

		public static void CheckAtLevelEnd()
		{
			// When logged out nothing is evaluated; an unmet goal is checked again on the next
			// call for that list.
			if (Social.IsGameLoggedIn)
			{
				Instance.CheckAchievements(Instance.LevelEndList, true);
			}
		}

		public static void CheckAtMultiplayerLevelEnd()
		{
			if (Social.IsGameLoggedIn)
			{
				Instance.CheckAchievements(Instance.MultiplayerLevelEndList, true);
			}
		}


		public static void CheckAtPositionLevelEnd(int position)
		{
			if (Social.IsGameLoggedIn)
			{
				Instance.CheckAchievements(Instance.PositionLevelEndList, position, true);
			}
		}

		public static void CheckAtCharacterShop()
		{
			if (Social.IsGameLoggedIn)
			{
				Instance.CheckAchievements(Instance.CharacterShopList, true);
			}
		}

		public static void CheckAtBikeShop()
		{
			if (Social.IsGameLoggedIn)
			{
				Instance.CheckAchievements(Instance.BikeShopList, true);
			}
		}

		public static void CheckAtSocial()
		{
			if (Social.IsGameLoggedIn)
			{
				Instance.CheckAchievements(Instance.SocialList, true);
			}
		}


		/***************************************************************************************************************
		* Event Handlers
		***************************************************************************************************************/

		/// <summary>
		/// When we log on game network.
		/// </summary>
		private void OnLoginSuccess()
		{
			// isInitialized is static, so this runs at most once per app session even if the login
			// event fires again.
			if (Social.IsGameLoggedIn && !isInitialized)
			{
				isInitialized = true;

				// The flag is kept in PlayerPrefs, so the silent pass runs only while that stored
				// flag is unset.
				if (!WasMigrated)
				{
					WasMigrated = true;

					ForceCheck();
				}
				
				List<Achievement> achievements = new List<Achievement>();

				achievements.AddRange(this.LevelEndList);
				achievements.AddRange(this.MultiplayerLevelEndList);
				achievements.AddRange(this.PositionLevelEndList);
				achievements.AddRange(this.CharacterShopList);
				achievements.AddRange(this.BikeShopList);
				achievements.AddRange(this.SocialList);


				var result = PlayGameServices.getAllAchievementMetadata();

				foreach (GPGAchievementMetadata achievement in result)
				{
					
					// Only entries whose state is 0 mark the asset with the same AndroidId as
					// achieved. Other states leave its flag unchanged.
					if (achievement.state == 0)
					{
						Achievement matchingAchievement = achievements.Find(x => x.AndroidId == achievement.achievementId);

						// Find returns null when no asset has this id, and Unity's object truth
						// test then skips it.
						if (matchingAchievement)
						{
							matchingAchievement.IsAchieve = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs each list's parameterless Check without toasts. The position list is left out here
		/// because it is evaluated only through Check(int).
		/// </summary>
		private void ForceCheck()
		{	
			Instance.CheckAchievements(Instance.LevelEndList, false);
			Instance.CheckAchievements(Instance.MultiplayerLevelEndList, false);
			Instance.CheckAchievements(Instance.CharacterShopList, false);
			Instance.CheckAchievements(Instance.BikeShopList, false);
			Instance.CheckAchievements(Instance.SocialList, false);
		}

		private void CheckAchievements(List<Achievement> list, bool showToast)
		{
			// Because the list is filtered first, Check never runs for an achieved entry. With
			// IsAchieve set right after, each entry is unlocked at most once per session.
			list.FindAll(x => !x.IsAchieve).ForEach(a =>
			{
				if (a.Check())
				{
					PlayGameServices.unlockAchievement(a.AndroidId, showToast);
					a.IsAchieve = true;
				}
			});
		}

		/// <summary>
		/// Same flow, but number goes to Check(int). CheckAtPositionLevelEnd supplies the finishing
		/// position.
		/// </summary>
		private void CheckAchievements(List<Achievement> list, int number ,bool showToast)
		{
			list.FindAll(x => !x.IsAchieve).ForEach(a =>
			{
				if (a.Check(number))
				{
					PlayGameServices.unlockAchievement(a.AndroidId, showToast);
					a.IsAchieve = true;
				}
			});
		}
	}

}
