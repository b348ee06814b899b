/*
 * One level of a package: its scene, coin unlock price and goal come from the ProductInfo asset, while
 * package and index are set when ProductInfo is loaded. Results live in the player's profile
 * (GSApp.UserProfile) under the scene name; the best run's ghost, bike and outfit are kept in
 * PlayerPrefs under the scene name. The opponent of the next race is kept in memory only.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelInfo
{
	public string scene;
	public int unlockPrice;

	/// <summary>
	/// The goal that locks the level, from the ProductInfo asset: UI.CheckLevel shows it while it is
	/// not met, and a met goal opens the level (CanPlay). Like an unset GSUnlock field in Unity, an
	/// absent one is not initialized, so UI.CheckLevel offers the coin unlock.
	/// </summary>
	public GSUnlock UnlockCondition = new GSUnlock(new GSUnlockCondition[0], GSConditionOperators.AND) { IsInitialized = false };

	[NonSerialized]
	public PackageInfo package;
	[NonSerialized]
	public int index;

	/// <summary>
	/// The ghost to race against, or null to race alone; set by the opponent screen.
	/// </summary>
	public ScoreInfo OpponentScore { get; set; }

	public string Title
	{
		get { return string.Format("{0} {1}", this.package.title, this.index + 1); }
	}

	/// <summary>
	/// The package's free levels are always bought; the rest come with the package.
	/// </summary>
	public bool IsBought
	{
		get { return this.index < this.package.freeLevelsCount || this.package.IsBought; }
	}

	/// <summary>
	/// Open to play: up to the one after the package's passed levels, or unlocked on its own
	/// (any stored record, as LevelInfo.Unlock adds one, or its goal met).
	/// </summary>
	public bool CanPlay
	{
		get
		{
			return this.index <= this.package.PassedLevel || GSApp.UserProfile.FindLevel(this.scene)
				|| (this.UnlockCondition.IsInitialized && this.UnlockCondition.IsUnlocked);
		}
	}

	/// <summary>
	/// The profile writes time, points, stars and the clear flag only for a passed level, so
	/// IsPassed is set first.
	/// </summary>
	public bool IsPassed
	{
		get { return this.Results.IsPassed; }
		set { this.Store(results => results.IsPassed = value); }
	}

	public bool IsClearVictory
	{
		get { return this.Results.IsClear; }
		set { this.Store(results => results.IsClear = value); }
	}

	public float BestTime
	{
		get { return this.Results.Time; }
		set { this.Store(results => results.Time = value); }
	}

	public int BestPoints
	{
		get { return this.Results.Points; }
		set { this.Store(results => results.Points = value); }
	}

	public GSBonusPositions Stars
	{
		get { return this.Results.Stars; }
		set { this.Store(results => results.Stars = value); }
	}

	/// <summary>
	/// The best run's ghost (GSRecorder.ConvertToString), raced by "play against yourself".
	/// </summary>
	public string Shadow
	{
		get { return PlayerPrefs.GetString(this.scene + "Shadow"); }
		set { PlayerPrefs.SetString(this.scene + "Shadow", value); }
	}

	public string Bike
	{
		get { return PlayerPrefs.GetString(this.scene + "Bike", GSApp.DefaultBike); }
		set { PlayerPrefs.SetString(this.scene + "Bike", value); }
	}

	public string Character
	{
		get { return PlayerPrefs.GetString(this.scene + "Character", GSApp._defaultCharacterSet); }
		set { PlayerPrefs.SetString(this.scene + "Character", value); }
	}

	private UserProfile.LevelResults Results
	{
		get { return GSApp.UserProfile.GetLevel(this.scene); }
	}

	/// <summary>
	/// Edits the level's record: a record from GetLevel is either the stored one, edited in place,
	/// or a new one to add.
	/// </summary>
	private void Store(System.Action<UserProfile.LevelResults> edit)
	{
		UserProfile.LevelResults results = this.Results;
		edit(results);
		if (GSApp.UserProfile.FindLevel(this.scene))
		{
			GSApp.UserProfile.ForceLevelChange();
		}
		else
		{
			GSApp.UserProfile.AddLevel(results);
		}
	}

	public int GetUnlockPrice()
	{
		return this.unlockPrice;
	}

	/// <summary>
	/// Bought with coins in UI.CheckLevel: the level gets a record, which opens it, and the launch
	/// of this first level purchase is kept for UIAdvice.
	/// </summary>
	public static void Unlock(LevelInfo level)
	{
		if (!GSApp.UserProfile.FindLevel(level.scene))
		{
			GSApp.UserProfile.AddLevel(GSApp.UserProfile.GetLevel(level.scene));
		}
		GSApp.LaunchesCountWhenUserBuyLevel = GSApp.TotalLaunchesSinceUpdate;
	}
}
