/*
 * The game's content, from the asset Resources/ProductInfo: the main scene, the packages and their
 * levels, the in-app items, the promoted games, the ad ids and the web addresses. Scores are
 * summed from the level results in the profile.
 */
using UnityEngine;

public class ProductInfo : ScriptableObject
{
	private static ProductInfo instance;

	public string mainScene;
	public PackageInfo[] packages;
	/// <summary>
	/// Coin packs; the special offers among them are hidden in the shop.
	/// </summary>
	public GSInappItem[] inappItems;
	public GSInappItem unlockAllPacks;
	public GSInappItem unlockAllPacksSpecialOffer;
	public GSInappItem buyCoinsSpecialOffer;
	public GSInappItem buy1500KCoinsSpecialOffer;
	public LinkInfo[] links;
	public AdMobIdsContainer adMobIds;
	public string supportUrl;
	public string fullVersionUrl;

	/// <summary>
	/// Loaded once; each level learns its package and its index there.
	/// </summary>
	public static ProductInfo Instance
	{
		get
		{
			if (!ProductInfo.instance)
			{
				ProductInfo.instance = Resources.Load("ProductInfo", typeof(ProductInfo)) as ProductInfo;
				foreach (PackageInfo package in ProductInfo.instance.packages)
				{
					for (int i = 0; i < package.levels.Length; i++)
					{
						package.levels[i].package = package;
						package.levels[i].index = i;
					}
				}
			}
			return ProductInfo.instance;
		}
	}

	/// <summary>
	/// Ads show until a package or all packages are bought; coin packs leave them on.
	/// </summary>
	public bool IsShowAd
	{
		get
		{
			if (this.unlockAllPacks.IsBought || this.unlockAllPacksSpecialOffer.IsBought)
			{
				return false;
			}
			foreach (PackageInfo package in this.packages)
			{
				if (package.unlock != null && package.unlock.IsBought)
				{
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// The number of levels that the all-packages offers open.
	/// </summary>
	public int SpecialOfferLevelCounts
	{
		get
		{
			int count = 0;
			foreach (PackageInfo package in this.packages)
			{
				count += package.levels.Length;
			}
			return count;
		}
	}

	/// <summary>
	/// Null for a scene that is no level, such as the main scene.
	/// </summary>
	public LevelInfo GetLevel(string scene)
	{
		foreach (PackageInfo package in this.packages)
		{
			foreach (LevelInfo level in package.levels)
			{
				if (level.scene == scene)
				{
					return level;
				}
			}
		}
		return null;
	}

	public PackageInfo GetPackage(string id)
	{
		foreach (PackageInfo package in this.packages)
		{
			if (package.packageID == id)
			{
				return package;
			}
		}
		return null;
	}

	/// <summary>
	/// The game's store page, for rating and for the full version.
	/// </summary>
	public string GetFullVersionUrl()
	{
		return this.fullVersionUrl;
	}

	/// <summary>
	/// The total score: the best points of every level summed.
	/// </summary>
	public int CalculateScores()
	{
		int scores = 0;
		foreach (PackageInfo package in this.packages)
		{
			scores += package.CalculateScores();
		}
		return scores;
	}

	public int GetHighestScore()
	{
		int highest = 0;
		foreach (PackageInfo package in this.packages)
		{
			foreach (LevelInfo level in package.levels)
			{
				highest = Mathf.Max(highest, level.BestPoints);
			}
		}
		return highest;
	}

	/// <summary>
	/// Clears the race progress: every level and package record and the stored ghosts. Coins,
	/// counters, items and purchases stay.
	/// </summary>
	public void Clear()
	{
		foreach (PackageInfo package in this.packages)
		{
			foreach (LevelInfo level in package.levels)
			{
				PlayerPrefs.DeleteKey(level.scene + "Shadow");
				PlayerPrefs.DeleteKey(level.scene + "Bike");
				PlayerPrefs.DeleteKey(level.scene + "Character");
			}
		}
		UserProfile profile = GSApp.UserProfile;
		GSApp.UserProfile = new UserProfile(profile.UserAccessToken, profile.Coins, profile.Races, profile.Duels,
			profile.DuelsWon, profile.PlayingTime, profile.CurrentBike, profile.GetItemsString(),
			profile.GetCurrentItemsString(), profile.GetPurchasesString(), string.Empty, string.Empty);
		GSApp.UserProfile.ForceLevelChange();
		GSApp.UserProfile.ForcePackageChange();
	}
}
