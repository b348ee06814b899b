/*
 * A package (world) of levels from the ProductInfo asset. It is bought with its own unlock item or
 * with either all-packages item; its first freeLevelsCount levels are free. How far the player got
 * is kept in the profile's package record under packageID.
 */
using System;
using UnityEngine;

[Serializable]
public class PackageInfo
{
	public string title;
	public string packageID;
	public string spriteName;
	public Color packageColor;
	public LevelInfo[] levels;
	/// <summary>
	/// The in-app item that unlocks this package; null for a package that is free.
	/// </summary>
	public GSInappItem unlock;
	public int freeLevelsCount;
	/// <summary>
	/// The level list opens even while the package is locked, and its locked levels lead to the
	/// unlock panel.
	/// </summary>
	public bool useAllPacksUnlock;

	public bool IsBought
	{
		get
		{
			ProductInfo config = ProductInfo.Instance;
			return this.unlock == null || this.unlock.IsBought
				|| config.unlockAllPacks.IsBought || config.unlockAllPacksSpecialOffer.IsBought;
		}
	}

	/// <summary>
	/// How many levels are passed in order: levels.Length when the package is complete, and the
	/// index of the next level to open.
	/// </summary>
	public int PassedLevel
	{
		get { return GSApp.UserProfile.GetPackage(this.packageID).PassedLevel; }
		set
		{
			GSApp.UserProfile.GetPackage(this.packageID).PassedLevel = value;
			GSApp.UserProfile.ForcePackageChange();
		}
	}

	/// <summary>
	/// The sum of the best points of its levels.
	/// </summary>
	public int CalculateScores()
	{
		int scores = 0;
		foreach (LevelInfo level in this.levels)
		{
			scores += level.BestPoints;
		}
		return scores;
	}
}
