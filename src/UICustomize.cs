/*
 * Runs the rider customization shop. Activate finds the scene's character and group tabs, raises
 * the lift and fills the grid with Head parts. GroupSelected rebuilds the grid from the parts of
 * the chosen group. ItemSelected either runs the unlock dialog for a locked part or equips the
 * part, then refreshes the price, the buy/apply buttons and the highlights. Apply charges for the
 * unbought parts being worn and saves the config. Back and the no-funds path restore the saved
 * config. Activate must run before any group or part selection, because it sets character and
 * groupViews.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UICustomize : MonoBehaviour
{
    public UIPanel clip;
    public UIGrid grid;
    public UILabel moneysLabel;
    public UIRiderPartView viewSource;
    public UILabel price;
    public UIButton buy;
    public UIButton apply;
    public GameObject back;
    public GSRiderPart.Group activeGroup;
	/// <summary>
	/// Set in Activate. AnimateLift does nothing while this is null.
	/// </summary>
	Animation BikeLift;

    /// <summary>
    /// Part views now in the grid. They are destroyed and the list is emptied on every group change
    /// and on close.
    /// </summary>
    List<UIRiderPartView> currentPartsInGrid = new List<UIRiderPartView>();
    /// <summary>
    /// Captured in Awake and restored in every GroupSelected, so each new list starts from the
    /// initial scroll position.
    /// </summary>
    Vector3 startPos;
    Vector4 startCliping;
    GSCharacter character;
    UIRiderPartGroup[] groupViews;
	/// <summary>
	/// While true, GroupSelected skips the analytics click for the group it shows and then clears
	/// the flag.
	/// </summary>
	bool isFirstOpenShop = true;
    
    void Awake()
    {
        // Captured before any scrolling can move the clipped panel.
        startPos = clip.transform.localPosition;
        startCliping = clip.clipRange;
    }
    
    void Activate()
    {
        GALocal.lastEvent = "Character shop";

        character = FindObjectOfType(typeof(GSCharacter)) as GSCharacter;
        groupViews = GetComponentsInChildren<UIRiderPartGroup>();
		BikeLift = (FindObjectOfType(typeof(UICustomizeLift)) as UICustomizeLift).animation;
		// Positive speed plays the lift clip forward at double rate.
		AnimateLift(2.0f);
        
        // BroadcastMessage also reaches this component's own UpdateView, so the money label is
        // refreshed along with the child views.
        gameObject.BroadcastMessage("UpdateView");
        GroupSelected(GSRiderPart.Group.Head);
		isFirstOpenShop = true;
		updatePrice();
    }

    /// <summary>
    /// Called by UIPanel when the popup is closed
    /// </summary>
    private void OnClose()
    {
        // Negative speed plays the lift back down.
        AnimateLift(-2.0f);

        // Clear grid items
        foreach (UIRiderPartView partView in currentPartsInGrid)
        {
            // Destroy is deferred to the end of the frame. The list is cleared right after, so no
            // references remain either way.
            Destroy(partView.gameObject);
        }

        currentPartsInGrid.Clear();

        // Frees assets, such as part textures, that were only referenced by the destroyed views.
        Resources.UnloadUnusedAssets();
    }

	void AnimateLift(float speed)
	{
		if (BikeLift != null)
		{
			AnimationState state = BikeLift.animation["Take 001"];
	
			state.speed = speed;
	
			if (speed < 0)
			{
				// When reversing, a stopped clip starts from its end, and a clip that is still
				// playing turns around where it is. Example: speed -2 on a stopped 1-second clip
				// sets time to 1 and reaches 0 in 0.5 s.
				state.time = BikeLift.isPlaying ? state.time : state.length;
			}
	
			BikeLift.Play();
		}
	}

    void UpdateView()
    {
        moneysLabel.text = GSApp.Moneys.ToString();
    }

    void ItemChanged()
    {
        gameObject.BroadcastMessage("UpdateView");
    }

    /// <summary>
    /// A locked part is never equipped. With a buyout price, the player is asked to pay; without
    /// one, only the unlock description is shown. Both paths return. A successful buyout only marks
    /// the unlock as bought, so the player must select the part again to wear it.
    /// </summary>
    public void ItemSelected(GSRiderPart part)
    {
        if (null != part.UnlockComponent && !part.UnlockComponent.Unlock.IsUnlocked)
        {
			if (part.UnlockComponent.BuyoutPrice > 0)
			{
				UI.instance.Quest(Localizator.Get(LocalizatorStrings.Unlock),
                      string.Format(Localizator.Get(LocalizatorStrings.UnlockPayRequest), part.UnlockComponent.Unlock.GetDescription(), part.UnlockComponent.BuyoutPrice),
                      answer =>
                      {
							if (answer)
							{
								// These lambdas run later, when the dialog is answered. If money
								// is short, a second dialog offers to get more coins.
								if (!GSApp.HaveEnoughMoney(part.UnlockComponent.BuyoutPrice))
								{									
									UI.instance.Quest(Localizator.Get(LocalizatorStrings.GetMoreCoins),
                                             string.Format(Localizator.Get(LocalizatorStrings.UnlockMoreCoinsRequest), part.UnlockComponent.BuyoutPrice),
                                             res =>
                                             {
												// Logged whatever the answer is.
												GALocal.FlurryEvent("Need more coins pop up", "rider");
											if (res) 
											{
												GALocal.setIAPLocationNoFunds();
                                                 UI.instance.GetMoreCoins();
											}});
								}
								else
								{
									// Money is deducted before the unlock is flagged as bought.
									GSApp.Buy(part.UnlockComponent.BuyoutPrice);
									part.UnlockComponent.Unlock.IsBought = true;
								}
							}
                      });
			}
			else
			{
				UI.instance.Message(Localizator.Get(LocalizatorStrings.Locked), part.UnlockComponent.Unlock.GetDescription());
			}
				
			return;
        }
		
		
		GALocal.CharacterShopClick(part.name);
		
			
        // Equips the part, then refreshes labels, price and highlights to match the new config.
        character.AddPart(part);
        gameObject.BroadcastMessage("UpdateView");
		updatePrice();
        updateGroups();
		
		Resources.UnloadUnusedAssets();
    }
	
	/// <summary>
	/// Shows the price and the buy button when worn parts still cost something, and otherwise the
	/// apply button with an empty price. Example: unbought parts at 100 and 50 give "$150" and the
	/// buy button.
	/// </summary>
	void updatePrice(){
		int sum = calculateSum();
		if (sum > 0)
		{
			price.text = string.Format("${0}", sum);
			buy.gameObject.SetActive(true);
			apply.gameObject.SetActive(false);
		}
		else
		{
			price.text = string.Empty;
			buy.gameObject.SetActive(false);
			apply.gameObject.SetActive(true);
		}		
	}

    /// <summary>
    /// DestroyImmediate removes the old views from the grid's children at once, so the Reposition
    /// below lays out only the new ones.
    /// </summary>
    public void GroupSelected(GSRiderPart.Group group)
    {
        // Clear grid items
        foreach (UIRiderPartView partView in currentPartsInGrid)
        {
            DestroyImmediate(partView.gameObject);
        }
        
        currentPartsInGrid.Clear();
		
		Resources.UnloadUnusedAssets();

        // Setup grid items
        {
            activeGroup = group;

            foreach (GSRiderPart part in GSRiderPart.LoadParts(group))
            {
                // The seasonal parts listed below appear only while the summer sale is on or once
                // isAfterSummerSale is set. All other parts are always shown.
                if (!GSApp.IsSummerSale)
                {
                    if (part.name.Equals("Helmet_Cap") || part.name.Equals("Helmet_Duck") ||
                        part.name.Equals("Body_Diving") || part.name.Equals("Body_Hawaii")
                        || part.name.Equals("Body_SharkBited") || part.name.Equals("Body_Sunburns")
                        || part.name.Equals("Body_Tatu") || part.name.Equals("Legs_Daving") ||
                        part.name.Equals("Legs_Swimming") || part.name.Equals("Slippers") ||
                            part.name.Equals("Gloves_Tatu"))
                    {
                        if (!GSApp.isAfterSummerSale)
                            continue;
                    }
                }
                // The clone is parented to the grid with its local transform reset, so only the
                // grid decides its place.
                UIRiderPartView partView = viewSource.Clone<UIRiderPartView>();
                partView.item = part;
                partView.transform.parent = grid.transform;
                partView.transform.localPosition = Vector3.zero;
                partView.transform.localRotation = Quaternion.identity;
                partView.transform.localScale = Vector3.one;

                currentPartsInGrid.Add(partView.GetComponent<UIRiderPartView>());
            }

            // This should happen in Activate but its here because it doesn't work otherwise
            clip.transform.localPosition = startPos;
            clip.clipRange = startCliping;

            // Lays out the new children and runs after the clip reset, so the list starts at the
            // top.
            grid.Reposition();
			if (!isFirstOpenShop)
	            GALocal.CharacterShopClick(group.ToString());
			else
				isFirstOpenShop = false;
        }

        updateGroups();
    }

    /// <summary>
    /// Colors the active group's tab white and the others black. A part view is marked selected
    /// when its GameObject name is one of the '|'-separated entries of the character config.
    /// Example: config "A|B" selects the views named A and B.
    /// </summary>
    void updateGroups()
    {
        // Update active group selected

        foreach (UIRiderPartGroup groupView in groupViews)
        {
            if (groupView.group == activeGroup)
            {
                groupView.splash.color = Color.white;
            }
            else
            {
                groupView.splash.color = Color.black;
            }
        }

        // Update item selected

        string[] partsName = character.Config.Split('|');

        foreach (UIRiderPartView partView in currentPartsInGrid)
        {
            if (Array.IndexOf(partsName, partView.item.gameObject.name) != -1)
            {
                partView.selected = true;
            }
            else
            {
                partView.selected = false;
            }
			
			partView.UpdateView();
        }
    }
    
    /// <summary>
    /// Adds the price of the UI counterpart of each worn part not yet bought. With nothing to pay,
    /// it returns 0.
    /// </summary>
    int calculateSum()
    {
        int sum = 0;

        foreach (GSRiderPart part in character.GetParts())
        {
            GSRiderPart uiPart = part.GetUIPart();
            if (!uiPart.IsBought) sum += uiPart.price;
        }

        return sum;
    }

    /// <summary>
    /// Has three outcomes: nothing to pay saves and leaves, enough money charges and saves,
    /// otherwise the coin shop opens.
    /// </summary>
    void Apply()
    {
        int sum = calculateSum();
        
        // The user selected the current gear

        if (sum == 0)
        {
            // Nothing new is worn, so the config is stored without charging.
            GSApp.Character = character.config;
            Back();
            return;
        }
        
        // The user has enough moneys to buy gear

        if (sum <= GSApp.Moneys)
        {
            List<string> listOfBoughtItems = new List<string>();
            int sumForAnalytics = 0;
            // Bought rider parts and mark then as bought for ever

            foreach (GSRiderPart part in character.GetParts())
            {
                // Only unbought parts are logged and summed for analytics, but every worn part is
                // flagged as bought.
                if (!part.IsBought)
                {
                    listOfBoughtItems.Add(part.gameObject.name);
                    var uiPart = part.GetUIPart();
                    
                    GALocal.CustomizeUpgradeCount(uiPart.name, uiPart.price);
                    GALocal.FlurryEvent("Coins spent", uiPart.name);
                    sumForAnalytics += uiPart.price;
                }

                part.IsBought = true;
            }
            GALocal.FlurryEvent("Upgrade rider click buy", sumForAnalytics + string.Empty);

            // Charges the total from calculateSum, not the analytics sum.
            GSApp.Buy(sum);
            TX3_session_item.coins_spent_customazation += sum;

            GSApp.Character = character.config;
            // Tells listeners about the new config after it is stored in GSApp.
            Messenger<string>.Invoke("CharacterConfigChanged", character.config);
            Vellatix.Achievements.CheckAtCharacterShop();

            Back();
            return;
        }

        // Insuficient moneys
		GALocal.FlurryEvent("Upgrade Rider open get more coins", GSApp.Moneys - sum + string.Empty);
        GALocal.CharacterShopClick("Apply no funds");
        GetMoreCoins();
    }

    /// <summary>
    /// Resets the scene character to the stored config, which drops any unpaid preview (after
    /// Apply, this is the new config), then shows the back panel.
    /// </summary>
    void Back()
    {
        GSCharacter character = FindObjectOfType(typeof(GSCharacter)) as GSCharacter;
        character.Config = GSApp.Character;

        UI.instance.ShowPanel(back);
    }

    /// <summary>
    /// Drops the unpaid preview the same way before opening the coin purchase.
    /// </summary>
    void GetMoreCoins()
    {
        GSCharacter character = FindObjectOfType(typeof(GSCharacter)) as GSCharacter;
        character.Config = GSApp.Character;

		GALocal.setIAPLocationNoFunds();
		
        UI.instance.GetMoreCoins();
    }
}
