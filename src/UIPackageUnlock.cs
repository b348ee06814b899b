/*
 * Purchase panel for either one locked package or the all-packages bundle. unlockOneActive picks
 * which view DefaultView builds, and showSpecialOffer forces the bundle on the next Activate. The
 * static IsInAppInProgress, set by the InApp callbacks, replaces both views with a status line
 * while a purchase runs. Activate clears everything and then shows the status or the chosen view.
 * Back and the Show methods switch views by setting the flag and calling Activate again. package
 * must be set before the single view is built.
 */
using UnityEngine;

public class UIPackageUnlock : MonoBehaviour
{
	public PackageInfo package { get; set; }

	/// <summary>
	/// Static, so the in-progress state is shared by all instances and survives the panel closing
	/// and reopening.
	/// </summary>
	public static bool IsInAppInProgress = false;

	public GameObject unlockAll;
	public GameObject unlockOne;
    public GameObject inProgress;
    public GameObject back;

	public UILabel title;
	public UILabel labelDesc;
    public UILabel labelGoods;

	public UILabel labelState;

    public UILabel labelUluru;
    public UILabel labelUluruGoods;

	public UIButton specialOfferButton;
    public bool showSpecialOffer = false;

    private bool unlockOneActive = true;
	
	private void Activate()
	{
        title.text = Localizator.Get(LocalizatorStrings.UnlockPackage);
		DisableAll();
		
		if (IsInAppInProgress)
		{
            ChangeStateText(Localizator.Get(LocalizatorStrings.InProgress));
        }
		else
		{
            if (showSpecialOffer)
            {
                // This only turns the bundle on. DefaultView resets both flags after building the
                // bundle view.
                unlockOneActive = false;
            }
		    DefaultView();
		}
	}

    void DefaultView()
    {
        // Exactly one of the two button groups is visible.
        unlockAll.SetActive(!unlockOneActive);
        unlockOne.SetActive(unlockOneActive);

        labelDesc.gameObject.SetActive(true);
        labelGoods.gameObject.SetActive(true);

        labelUluru.gameObject.SetActive(false);
        labelUluruGoods.gameObject.SetActive(false);

		specialOfferButton.gameObject.SetActive(ProductInfo.Instance.IsShowAd);

        labelGoods.text = string.Empty;
        if(unlockOneActive)
        {
            var item = package.unlock;
            // These two packages use the alternate labels and hide the standard labels and the
            // offer button.
            if (item.iosID == "tx3package5" || item.iosID == "tx3packageDesert")
            {
                labelDesc.gameObject.SetActive(false);
                labelGoods.gameObject.SetActive(false);
                specialOfferButton.gameObject.SetActive(false);

                labelUluru.gameObject.SetActive(true);
                labelUluruGoods.gameObject.SetActive(true);

                title.text = Localizator.Get(LocalizatorStrings.UluruWarning);
                labelUluru.text = Localizator.Get(LocalizatorStrings.UluruDescription);
                var uluruUnlock = Localizator.Get(LocalizatorStrings.UluruUnlock);
                if (GSApp.IsSummerSale)
                {
                    // During the sale, every "2" character in the localized unlock text becomes
                    // "1".
                    uluruUnlock = uluruUnlock.Replace("2", "1");
                }
                labelUluru.text += "\n\n " + uluruUnlock + "\n" + Localizator.Get(LocalizatorStrings.AndGet) + ":";
                labelUluruGoods.text = "* " + string.Format(Localizator.Get(LocalizatorStrings.UnlockPackageCoinsDescription), item.amount.ToString("#,##0"));

                if (ProductInfo.Instance.IsShowAd)
                {
                    labelUluruGoods.text += "\n* " + Localizator.Get(LocalizatorStrings.RemoveAds);
                }
            }
            else
            {
                var itemPrice = item.price;
                // Outside the sale, on the high price point, every package but one is shown one
                // unit dearer. For example, 1.99 is displayed as 2.99 with two decimals.
                if (!GSApp.IsSummerSale && PricePointCheck.isHighPrice && item.androidID != "tx3package1")
                {
                    itemPrice += 1;
                }
                labelDesc.text = string.Format(Localizator.Get(LocalizatorStrings.UnlockPackageDescription), itemPrice.ToString("0.00"));

                // Counts only paid levels, so 12 levels with 3 free gives 9.
                labelGoods.text += "- " + string.Format(Localizator.Get(LocalizatorStrings.UnlockPackageLevelDescription), package.levels.Length - package.freeLevelsCount, package.title);

                if (ProductInfo.Instance.IsShowAd)
                {
                    labelGoods.text += "\n- " + Localizator.Get(LocalizatorStrings.RemoveAds);
                }

                // One package lists a fixed 20,000 coins during the sale. All others list the
                // item's amount.
                if (item.androidID == "tx3package1" && GSApp.IsSummerSale)
                {
                    labelGoods.text += "\n- " + string.Format(Localizator.Get(LocalizatorStrings.UnlockPackageCoinsDescription), "20,000");
                }
                else
                {
                    labelGoods.text += "\n- " + string.Format(Localizator.Get(LocalizatorStrings.UnlockPackageCoinsDescription), item.amount.ToString("#,##0"));
                }

                if (item.iosID == "tx3package6")
                {
                    specialOfferButton.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // Both flags are reset here, so this bundle view lasts only until the next Activate
            // unless ShowSpecialOffer is called again.
            this.showSpecialOffer = false;
            this.unlockOneActive = true;

            var item = ProductInfo.Instance.unlockAllPacks;
            var itemPrice = item.price;

            // Outside the sale, on the high price point, the bundle is shown two units dearer, so
            // 4.99 displays as 6.99.
            if(!GSApp.IsSummerSale && PricePointCheck.isHighPrice)
            {
                itemPrice += 2;
            }

            // With the feature flag set, the description is fixed text instead of the computed
            // price.
            if (GoogleFeatureCheck.isFeature)
            {
                labelDesc.text = "For just $0.99 instead of $4.99  \n you get:";
            }
            else
            {
                labelDesc.text = string.Format(Localizator.Get(LocalizatorStrings.UnlockPackageDescription), itemPrice.ToString("0.00"));
            }

            labelGoods.text += "- " + string.Format(Localizator.Get(LocalizatorStrings.UnlockPackageAllLevelDescription), ProductInfo.Instance.SpecialOfferLevelCounts);

            if (ProductInfo.Instance.IsShowAd)
            {
                labelGoods.text += "\n- " + Localizator.Get(LocalizatorStrings.RemoveAds);
            }

            labelGoods.text += "\n- " + string.Format(Localizator.Get(LocalizatorStrings.UnlockPackageCoinsDescription), item.amount.ToString("#,##0"));
        }
    }
	
	private void DisableAll()
	{
		unlockAll.SetActive(false);
		unlockOne.SetActive(false);
		inProgress.SetActive(false);

        labelUluru.gameObject.SetActive(false);
        labelUluruGoods.gameObject.SetActive(false);

        labelDesc.gameObject.SetActive(false);
        labelGoods.gameObject.SetActive(false);
	}
	
	private void ChangeStateText(string text)
	{
		// Null or empty text hides the status group. Any other text shows the group with that
		// text.
		if (string.IsNullOrEmpty(text))
		{
			inProgress.SetActive(false);
		}
		else
		{
			inProgress.SetActive(true);
			labelState.text = text;
		}
	}
	
	private void BuyAll()
	{
		// The bundle purchase returns through BackAfterBuying only when its callback runs.
		ProductInfo.Instance.unlockAllPacks.Purchase(() => { BackAfterBuying(); });
	}

	private void BuyOne()
	{
        GALocal.BuyPackageCount(package.title);
        if (package.title == "Xtreme")
        {
            GALocal.FlurryClick("Extreme world pop up click unlock");
        }
		package.unlock.Purchase(null);
		Back();
	}

    void BackAfterBuying()
    {
        // In the main scene with back set, it returns to that panel. From any other scene, or when
        // back is null, it loads the main menu.
        if (Application.loadedLevelName == ProductInfo.Instance.mainScene && back != null)
            UI.instance.ShowPanel(back);
        else
            UI.instance.LoadMainMenu();
    }

    public void Back()
    {
        // Outside the main scene, Back from the bundle goes to the single-package view instead of
        // leaving. In the main scene, both views return to back.
        if (!this.unlockAll.activeSelf)
        {
            if (Application.loadedLevelName == ProductInfo.Instance.mainScene)
                UI.instance.ShowPanel(back);
            else
                UI.instance.LoadMainMenu();
        }
        else
        {
            if (Application.loadedLevelName == ProductInfo.Instance.mainScene)
                UI.instance.ShowPanel(back);
            else
                this.ShowUnlockOne();
        }
    }

    private void ShowUnlockOne()
    {
        unlockOneActive = true;
        Activate();
    }

    void ShowSpecialOffer()
    {
        unlockOneActive = false;
        Activate();
    }

	public void InAppError(string error)
	{
		// Each InApp callback hides both views and shows a status line. Error and completion clear
		// the static flag so the next Activate shows the normal view, while InAppInProgress sets
		// it.
		DisableAll();
		ChangeStateText(Localizator.Get(LocalizatorStrings.Error));
		IsInAppInProgress = false;
	}
	
	public void InAppInProgress()
	{
		DisableAll();
		ChangeStateText(Localizator.Get(LocalizatorStrings.InProgress));
		IsInAppInProgress = true;
	}
	
	public void InAppComplete()
	{
		DisableAll();
		ChangeStateText(string.Format("{0}!", Localizator.Get(LocalizatorStrings.Done)));
		IsInAppInProgress = false;
	}
}
