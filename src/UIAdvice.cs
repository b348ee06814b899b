/*
 * Decides whether to show one advice pop-up, based on race, launch, money and purchase counters,
 * and each call of Check also counts one more completed race. Check advances those counters. It
 * then runs the advice checks, built on first use, and stops at the first one that passes. That
 * check writes the pop-up text and stores the button's callback in _action. Activate later shows
 * the widgets and clears needToShow, and DoAction runs the stored callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIAdvice : MonoBehaviour {
	/// <summary>
	/// A check returns true only after it has written _description and set _action; when it returns
	/// false, both stay as Check cleared them.
	/// </summary>
	delegate bool Advice();

	[SerializeField]
	UILabel _title;

	[SerializeField]
	UILabel _description;

	[SerializeField]
	UILabel _actionLabel;

	[SerializeField]
	GameObject _buttonsContainer;

	[SerializeField]
	string _packageId;

	[SerializeField]
	string _norwayId;

	/// <summary>
	/// Set by Check when an advice passes and cleared only by Activate; while it is set, Check runs
	/// no advice checks and returns true.
	/// </summary>
	public bool needToShow;

	public LevelInfo currentLevel;

	Action _action = null;

	/// <summary>
	/// Counts Check calls on this instance once TotalCompleteRaces is at least 12; it is kept only
	/// in memory and starts at zero for each instance.
	/// </summary>
	int advice2raceCount;
	/// <summary>
	/// Counts every Check call on this instance; advice3, advice5 and advice6 need it to reach 8, 3
	/// and 1.
	/// </summary>
	int advice5raceCount;

	Dictionary<string, Advice> _advices = null;

	/// <summary>
	/// Stored in PlayerPrefs as 0 or 1, so advice1, advice7 and advice8 stay off in later sessions
	/// once they have fired; advice9 uses its flag to switch to a repeat rule.
	/// </summary>
	bool Advice1WasShown
	{
		get { return PlayerPrefs.GetInt("Advice1WasShown", 0) == 1; }
		set { PlayerPrefs.SetInt("Advice1WasShown", value ? 1 : 0); }
	}

	bool Advice7WasShown
	{
		get { return PlayerPrefs.GetInt("Advice7WasShown", 0) == 1; }
		set { PlayerPrefs.SetInt("Advice7WasShown", value ? 1 : 0); }
	}

	bool Advice8WasShown
	{
		get { return PlayerPrefs.GetInt("Advice8WasShown", 0) == 1; }
		set { PlayerPrefs.SetInt("Advice8WasShown", value ? 1 : 0); }
	}

	bool Advice9WasShown
	{
		get { return PlayerPrefs.GetInt("Advice9WasShown", 0) == 1; }
		set { PlayerPrefs.SetInt("Advice9WasShown", value ? 1 : 0); }
	}

	/// <summary>
	/// 999 marks the value as unset: the setter writes only while the stored value is still 999, so
	/// only the first recorded launch count is kept.
	/// </summary>
	int Advice7Launch
	{
		get { return PlayerPrefs.GetInt("Advice7Launch", 999); }
		set { if (Advice7Launch == 999) PlayerPrefs.SetInt("Advice7Launch", value); }
	}

	/// <summary>
	/// Check removes an entry when it fires, so each advice shows at most once per instance.
	/// </summary>
	Dictionary<string, Advice> getAdvices()
	{
		if (_advices == null)
		{
			_advices = new Dictionary<string, Advice>();

			_advices["advice1"] = () =>
			{
				if(!Advice1WasShown && GSApp.Duels == 0 && GSApp.TotalCompleteRaces >= 7)
				{
					GALocal.FlurryEvent("not bad race");
					GALocal.PopUpShow("Not bad race");
					Advice1WasShown = true;

					_description.text = Localizator.Get(LocalizatorStrings.advice1);
					_action = () => {
						GALocal.PopUpGo("Not bad race");
						UI.instance.CheckLevel(currentLevel);
					};
					return true;
				}

				return false;
			};

			_advices["advice2"] = () =>
			{
				// CountTonsOfConditions runs first, so advice2raceCount becomes 1 on the same call
				// that raises TotalCompleteRaces to 12.
				if (GSApp.Duels == 0 && GSApp.TotalCompleteRaces == 12 && advice2raceCount == 1)
				{
					GALocal.FlurryEvent("add more challenges");
					GALocal.PopUpShow("Add more challenges");

					_description.text = Localizator.Get(LocalizatorStrings.advice2);
					_action = () => {
						GALocal.PopUpGo("Add more challenges");
						UI.instance.CheckLevel(currentLevel);
					};
					return true;
				}

				// Covers instances that start past race 12: with 20 races done, the fifth Check
				// brings the total to 25 and the count to 5, and the pop-up shows without a
				// PopUpShow event.
				if (GSApp.Duels == 0 && GSApp.TotalCompleteRaces > 12 && advice2raceCount == 5)
				{
					GALocal.FlurryEvent("add more challenges");

					_description.text = Localizator.Get(LocalizatorStrings.advice2);
					_action = () => {
						UI.instance.CheckLevel(currentLevel);
					};
					return true;
				}

				return false;
			};

			_advices["advice3"] = () =>
			{
				if (GSApp.SpendedMoney == 0 && GSApp.Moneys > 1000 && advice5raceCount >= 8)
				{
					GALocal.FlurryEvent("you have coins");
					GALocal.PopUpShow("You have coins");

					_description.text = Localizator.Get(LocalizatorStrings.advice3);
					_action = () => {
						GALocal.PopUpGo("You have coins");
						GALocal.setIAPLocation(GALocal.Shops.PopupCoolStuff);
						UI.instance.ShowUpgrade();
					};
					return true;
				}

				return false;
			};

			_advices["advice5"] = () =>
			{
				if (GSApp.GmgShowCount == 0 && GSApp.TotalLaunchesSinceUpdate > 5 && advice5raceCount >= 3)
				{
					GALocal.FlurryEvent("like our game");
					GALocal.PopUpShow("Like our game");

					_description.text = Localizator.Get(LocalizatorStrings.advice5);
					_action = () => {
						GALocal.PopUpGo("Like our game");
						UI.instance.ShowGMG();
					};
					return true;
				}

				return false;
			};

			_advices["advice6"] = () =>
			{
				PackageInfo package = ProductInfo.Instance.GetPackage(_packageId);
				// Passes only on even launch counts from 2 up (2, 4, 6, and so on), while the
				// package is unbought and LaunchesCountWhenUserBuyLevel is -1.
				if (!package.IsBought && GSApp.LaunchesCountWhenUserBuyLevel == -1 && GSApp.TotalLaunchesSinceUpdate >= 2 && GSApp.TotalLaunchesSinceUpdate % 2 == 0 && advice5raceCount >= 1)
				{
					GALocal.FlurryEvent("annoying ads");
					GALocal.PopUpShow("Annoying ads");

					_description.text = Localizator.Get(LocalizatorStrings.advice6);
					_action = () => {
						GALocal.PopUpGo("Annoying ads");
						UI.instance.UnlockPackage(package);
					};
					return true;
				}

				return false;
			};

			_advices["advice7"] = () =>
			{
				PackageInfo package = ProductInfo.Instance.GetPackage(_norwayId);
				if (!Advice7WasShown && !ProductInfo.Instance.unlockAllPacksSpecialOffer.IsBought && GSApp.LaunchesCountWhenUserBuyLevel == -1 && package.levels[package.levels.Length - 1].IsPassed)
				{
					// While Advice7Launch is still 999 the difference is negative, so the first
					// eligible call stores the launch count; if 10 is stored, the pop-up can show
					// from launch 14.
					if (GSApp.TotalLaunches - Advice7Launch >= 4) {
						GALocal.FlurryEvent("buy all levels");
						GALocal.PopUpShow("Buy all levels");
						Advice7WasShown = true;

						string description = Localizator.Get(LocalizatorStrings.advice7);
						// Swaps two digit characters in the localized text when isHighPrice is set
						// and there is no summer sale.
						if (PricePointCheck.isHighPrice && !GSApp.IsSummerSale) {
							description = description.Replace ('1', '2');
							description = description.Replace ('3', '5'); 
						}
						_description.text = description;

						_action = () => {
							GALocal.PopUpGo("Buy all levels");
							HideAll ();
							ProductInfo.Instance.unlockAllPacksSpecialOffer.Purchase (Cancel);
						};
						return true;
					} else {
						Advice7Launch = GSApp.TotalLaunches;
						return false;
					}
				}

				return false;
			};

			_advices["advice8"] = () =>
			{
				if (!Advice8WasShown && !GSApp.IsUserBuyCoins && GSApp.LaunchesCountWhenUserBuyLevel > 0 && GSApp.TotalLaunchesSinceUpdate - GSApp.LaunchesCountWhenUserBuyLevel >= 2)
				{
					GALocal.FlurryEvent("special 120K");
					GALocal.PopUpShow("Special 120K");
					Advice8WasShown = true;

					_description.text = Localizator.Get(LocalizatorStrings.advice8);
					_action = () => {
						GALocal.PopUpGo("Special 120K");
						GALocal.setIAPLocation(GALocal.Shops.PopupSpecialOffer);
						HideAll();
						ProductInfo.Instance.buyCoinsSpecialOffer.Purchase(Cancel);
					};
					return true;
				}

				return false;
			};

			_advices["advice9"] = () =>
			{
				if (!ProductInfo.Instance.buy1500KCoinsSpecialOffer.IsBought)
				{
					// The first showing needs an in-app purchase and at least 3 launches since it;
					// after that, launch counts divisible by 25 pass.
					if (((!Advice9WasShown && GSApp.InappsCount > 0 && GSApp.TotalLaunchesSinceUpdate - GSApp.LaunchesCountWhenUserBuyPurchase >= 3) || 
					     (Advice9WasShown && GSApp.TotalLaunchesSinceUpdate %25 == 0)))
					{
						GALocal.FlurryEvent("special 1500K");
						GALocal.PopUpShow("Special 1500K");
						Advice9WasShown = true;

						_description.text = Localizator.Get(LocalizatorStrings.advice9);
						_action = () => {
							GALocal.PopUpGo("Special 1500K");
							GALocal.setIAPLocation(GALocal.Shops.PopupSpecialOffer);
							HideAll();
							ProductInfo.Instance.buy1500KCoinsSpecialOffer.Purchase(Cancel);
						};
						return true;
					}
				}

				return false;
			};
		}
		return _advices;
	}

	public bool Check()
	{
		CountTonsOfConditions();
		// The counters advance before this return, so every call counts a race even while a pop-up
		// is pending.
		if (needToShow) return needToShow;

		_title.text = string.Empty;
		_description.text = string.Empty;
		_action = null;

		foreach (KeyValuePair<string, Advice> advice in getAdvices())
			if (advice.Value())
			{
				// Breaking right after the removal means the enumerator is never used again after
				// the dictionary has changed.
				getAdvices().Remove(advice.Key);
				needToShow = true;
				break;
			}
		return needToShow;
	}

	void HideAll()
	{
		_title.gameObject.SetActive(false);
		_actionLabel.gameObject.SetActive(false);
		_buttonsContainer.gameObject.SetActive(false);
		// Used before store purchases; ShowAll, reached through Activate, brings the hidden
		// widgets back.
		_description.text = Localizator.Get(LocalizatorStrings.InProgress);
	}

	void ShowAll()
	{
		_title.gameObject.SetActive(true);
		_actionLabel.gameObject.SetActive(true);
		_buttonsContainer.gameObject.SetActive(true);
	}

	void CountTonsOfConditions()
	{
		GSApp.TotalCompleteRaces ++;
		if(GSApp.TotalCompleteRaces >= 12)
			advice2raceCount ++;
		
		advice5raceCount ++;
	}

	void Activate()
	{
		ShowAll();
		needToShow = false;
	}

	void DoAction()
	{
		if (_action != null)
		{
			_action();
		}
	}

	void Cancel()
	{
		// Passed as the purchase callback by advice7, advice8 and advice9.
		UI.instance.CheckNextLevel(currentLevel);
	}
}
