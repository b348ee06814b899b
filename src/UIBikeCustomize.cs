/*
 * Runs the bike shop, where the player browses bikes and paints and buys them or applies them.
 * Activate loads every bike prefab from Resources "Bikes", sorts them by price and selects the
 * equipped bike and paint. Every selection change goes through BikeSelected or PaintSelected.
 * Those methods broadcast "BikeChanged" so the preview shows the choice, and they recompute
 * totalPrice. Apply charges totalPrice or asks the player to get more coins. Back broadcasts the
 * equipped bike again, so a preview that was not bought reverts.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBikeCustomize : MonoBehaviour {  
	[HideInInspector]
	public bool OpenFromPackageSelect;

	public UIBikeView BikeViewSource;
	public UIBikePaintCustomizeView PaintViewSource;
	public UIGrid BikeGrid;
	public UIGrid BikePaintGrid;
	public UILabel moneysLabel;
	public UILabel price;
	public UIButton buy;
	public UIButton apply;
	public GameObject back;
	public UILabel PowerLabel;
	public UILabel JumpLabel;

	GSBike selectedBike;
	GSBikePaint selectedPaint;
	/// <summary>
	/// Set at each Activate; while it is true, setCurrentBike skips the BikeShopClick event and
	/// clears the flag.
	/// </summary>
	bool isFirstOpenShop = true;
	/// <summary>
	/// Sum of the unowned bike price and the unowned paint price, recomputed by updatePrice and
	/// charged by Apply.
	/// </summary>
	int totalPrice;

	GSBike[] _bikes;
	int _currentBike;

	[SerializeField]
	UILabel _title;

	[SerializeField]
	UIButton _prevBikeButton;

	[SerializeField]
	UIButton _nextBikeButton;

	void Activate()
	{
		GALocal.lastEvent = "Bike shop";
		foreach(UIBikeView view in GetComponentsInChildren<UIBikeView>())
		{
			// DestroyImmediate removes old entries at once, so lookups and grid layout later in
			// the same frame do not see them.
			DestroyImmediate(view.gameObject);
		}
		List<GSBike> bikes = new List<GSBike>();
		foreach (Object bikeObj in Resources.LoadAll("Bikes"))
		{
			GameObject bikeObject = bikeObj as GameObject;
			GSBike bike = bikeObject.GetComponent<GSBike>();
			if (bike)
				bikes.Add(bike);
		}

		// Sorted by price ascending, so the previous and next buttons step from cheaper to dearer
		// bikes.
		bikes.Sort((GSBike x, GSBike y) => { return x.price.CompareTo(y.price); });
		_bikes = bikes.ToArray();

		selectedPaint = GSApp.GetPaintSource();
		setCurrentBike(GSApp.GetBikeSource());
		isFirstOpenShop = true;
		updatePrice();
		gameObject.BroadcastMessage("UpdateView");
		LoadPaints();
	}

	void NextBike()
	{
		setCurrentBike(_currentBike + 1);
	}

	void PrevBike()
	{
		setCurrentBike(_currentBike - 1);
	}

	void setCurrentBike(GSBike bike)
	{
		// IndexOf gives -1 for a bike not in the list, which the clamp turns into index 0.
		setCurrentBike(System.Array.IndexOf(_bikes, bike));
	}

	void setCurrentBike(int bikeIndex)
	{
		// With 3 bikes, index 5 becomes 2 and the next button is hidden, and index -1 becomes 0
		// and the previous button is hidden.
		_currentBike = Mathf.Clamp(bikeIndex, 0, _bikes.Length - 1);
		_prevBikeButton.gameObject.SetActive(_currentBike > 0);
		_nextBikeButton.gameObject.SetActive(_currentBike < _bikes.Length - 1);
		if (!isFirstOpenShop)
			GALocal.BikeShopClick(_bikes[_currentBike].name);
		else
			isFirstOpenShop = false;

		BikeSelected(_bikes[_currentBike]);
	}

	void OnClose()
	{
		selectedPaint = null;
		selectedBike = null;
		foreach(UIBikeView view in GetComponentsInChildren<UIBikeView>())
		{
			Destroy(view.gameObject);
		}
		
		foreach(UIBikePaintCustomizeView view in BikePaintGrid.GetComponentsInChildren<UIBikePaintCustomizeView>())
		{
			Destroy(view.gameObject);
		}

		// Frees assets that nothing references any longer, such as bike prefabs loaded by
		// Activate.
		Resources.UnloadUnusedAssets ();
	}

	void LoadPaints()
	{//удаляет всё и грузит заново
		foreach(UIBikePaintCustomizeView view in BikePaintGrid.GetComponentsInChildren<UIBikePaintCustomizeView>())
		{
			DestroyImmediate(view.gameObject);
		}
		// Paints depend on the bike type, so the grid is rebuilt whenever the bike changes.
		List<GSBikePaint> paints = GSBikePaint.LoadPaints(_bikes[_currentBike].BikeType);
		paints.ForEach(delegate(GSBikePaint bikePaint)
		{
			UIBikePaintCustomizeView clone = ComponentUtils.Clone<UIBikePaintCustomizeView>(PaintViewSource);
			clone.BikePaint = bikePaint;
			clone.transform.parent = BikePaintGrid.transform;
			clone.transform.localPosition = Vector3.zero;
			clone.transform.localRotation = Quaternion.identity;
			clone.transform.localScale = Vector3.one;
			clone.UpdateView();
		});

		BikePaintGrid.Reposition();		
	}

	void UpdateView()
	{
		GSBike selectedBike = _bikes[_currentBike];

		moneysLabel.text = GSApp.Moneys.ToString();
		PowerLabel.text = selectedBike.power.ToString();
		// "#.#" gives at most one decimal place and drops a leading zero, so 0.5 shows as ".5".
		JumpLabel.text = selectedBike.jumpPower.ToString("#.#");
		foreach(UIBikeView view in GetComponentsInChildren<UIBikeView>())
		{
			if (view.item == selectedBike)
				view.background.color = Color.yellow;
			else 
				view.background.color = Color.white;
		}
	}

	void Back()
	{
		// Rebroadcasts the equipped bike so the preview drops any bike or paint that was only
		// previewed.
		Messenger<string>.Invoke("BikeChanged", GSApp.Bike);
		OpenFromPackageSelect = false;
		UI.instance.ShowPanel(back);
	}

	void Apply()
	{
		GSBike selectedBike = _bikes[_currentBike];

		if (selectedBike)
		{
			// Either an unowned bike or an unowned paint means a purchase; otherwise the choice is
			// only applied.
			if (!selectedBike.Purchased || !selectedPaint.IsBought)
			{
				if (GSApp.Moneys >= totalPrice)
				{
					int sumPrice = 0;

					if (!selectedBike.Purchased)
					{
						GALocal.BikeUpgradeCount(selectedBike.name, selectedBike.price);
						GALocal.FlurryEvent("Coins spent", selectedBike.name);
						sumPrice += selectedBike.price;
					}

					if (!selectedPaint.IsBought)
					{
						GALocal.BikeUpgradeCount(selectedPaint.name, selectedPaint.Price);
						GALocal.FlurryEvent("Coins spent", selectedPaint.name);
						sumPrice += selectedPaint.Price;
					}

					GALocal.FlurryEvent("Upgrade bike click buy", sumPrice + string.Empty);
					GSApp.Bike = BikeOrPaintedBike();
					TX3_session_item.coins_spent_bike += totalPrice;
					// Bike and paint are both marked owned only after the whole totalPrice is
					// charged.
					GSApp.Buy(totalPrice);
					selectedBike.Purchased = true;
					selectedPaint.IsBought = true;
					if (OpenFromPackageSelect)
					{
						UI.instance.ShowPanel(UI.instance.levels);
						OpenFromPackageSelect = false;
					} else
					{
						Back();
					}
				} else {
					GALocal.FlurryEvent("Upgrade Bike open get more coins", (GSApp.Moneys - totalPrice) + string.Empty);
					UI.instance.Quest(Localizator.Get(LocalizatorStrings.GetMoreCoins),
					                  Localizator.Get(LocalizatorStrings.BikeMoreCoins),
					                  delegate(bool res) {
						GALocal.FlurryEvent("Need more coins pop up", "bike");
						if (res)
						{
							GALocal.BikeShopClick("Apply no funds");
							GALocal.setIAPLocationNoFunds();
							UI.instance.GetMoreCoins();
						}
					});
				}

				// Runs after both the purchase and the not-enough-coins prompt.
				Vellatix.Achievements.CheckAtBikeShop();
			}
			else
			{
				GSApp.Bike = BikeOrPaintedBike();
				if (OpenFromPackageSelect)
				{
					OpenFromPackageSelect = false;
					UI.instance.ShowPanel(UI.instance.levels);
				}
				else
				{
					Back();
				}
			}
		}
	}

	void updatePrice()
	{
		price.text = string.Empty;
		totalPrice = 0;

		GSBike selectedBike = _bikes[_currentBike];

		// For example, an unowned bike at 5000 and an unowned paint at 300 give totalPrice 5300
		// and show "$5300" with Buy; a total of 0 shows Apply.
		if (selectedBike && selectedPaint)
		{
			if (!selectedBike.Purchased)
				totalPrice += selectedBike.price;
			if (!selectedPaint.IsBought)
				totalPrice += selectedPaint.Price;
			if (totalPrice > 0)
			{
				price.text = "$" + totalPrice.ToString();
				
				apply.gameObject.SetActive(false);
				buy.gameObject.SetActive(true);
			}
			else
			{
				apply.gameObject.SetActive(true);
				buy.gameObject.SetActive(false);
			}
		} else
		{
			buy.gameObject.SetActive(false);
			apply.gameObject.SetActive(false);
		}
	}

	public void BikeSelected(GSBike newBike)
	{	
		_title.text = newBike.title;
		if (selectedBike != null && selectedBike != newBike)
		{
			// A different bike gets its default paint; the first selection keeps the paint chosen
			// in Activate.
			selectedPaint = GSBikePaint.GetDefaultPaintForBike(newBike);// теперь при выборе новой байки будет сбрасываться цвет на дефолтный
		}
		// The preview is keyed by the paint object's name.
		Messenger<string>.Invoke("BikeChanged", selectedPaint.gameObject.name);
		selectedBike = newBike;
		
		updatePrice();
		UpdateView();
		LoadPaints();
	}

	public void PaintSelected(GSBikePaint bikePaint)
	{
		// A locked paint is not selected; paying for it only marks the unlock as bought.
		if (bikePaint.UnlockComponent && !bikePaint.UnlockComponent.Unlock.IsUnlocked)
		{
			if (bikePaint.UnlockComponent.BuyoutPrice > 0)
			{
				UI.instance.Quest(Localizator.Get(LocalizatorStrings.Unlock),
					                  string.Format(Localizator.Get(LocalizatorStrings.UnlockPayRequest), bikePaint.UnlockComponent.Unlock.GetDescription(), bikePaint.UnlockComponent.BuyoutPrice),
				                  delegate(bool answer) {
						if (answer)
						{
							if (!GSApp.HaveEnoughMoney(bikePaint.UnlockComponent.BuyoutPrice))
							{
								UI.instance.Quest(Localizator.Get(LocalizatorStrings.GetMoreCoins),
									                  string.Format(Localizator.Get(LocalizatorStrings.UnlockMoreCoinsRequest), bikePaint.UnlockComponent.BuyoutPrice),
									                  delegate(bool res) {
										GALocal.FlurryEvent("Need more coins pop up", "bike");
										if (res)
										{
											GALocal.BikeShopClick("Apply no funds");
											GALocal.setIAPLocationNoFunds();
											UI.instance.GetMoreCoins();
										}
									});
							}
							else
							{
								GSApp.Buy(bikePaint.UnlockComponent.BuyoutPrice);
								TX3_session_item.coins_spent_bike += bikePaint.UnlockComponent.BuyoutPrice;
								bikePaint.UnlockComponent.Unlock.IsBought = true;
							}
						}
					});
			}
			else
			{
				UI.instance.Message(Localizator.Get(LocalizatorStrings.Locked), bikePaint.UnlockComponent.Unlock.GetDescription(), null);
			}
		}
		else
		{
			GALocal.BikeShopClick(bikePaint.name);
			selectedPaint = bikePaint;
			Messenger<string>.Invoke("BikeChanged", selectedPaint.gameObject.name);
			updatePrice();
		}
	}

	string BikeOrPaintedBike()
	{
		GSBike selectedBike = _bikes[_currentBike];

		// Paint names start with their bike's name before '_'. If the paint belongs to the
		// selected bike, its name is stored as GSApp.Bike; otherwise the bike's default paint name
		// is stored.
		if (selectedPaint.gameObject.name.Split('_')[0] == selectedBike.gameObject.name)
			return selectedPaint.gameObject.name;
		else return GSBikePaint.GetDefaultPaintNameForBike(selectedBike);
	}

	void GetMoreCoins()
	{
		Messenger<string>.Invoke("BikeChanged", GSApp.Bike);
		UI.instance.GetMoreCoins();
	}
}
