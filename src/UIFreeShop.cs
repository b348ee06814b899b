/*
 * Free-coins panel. checkItems shows or hides the social and subscribe entries and counts the
 * offers available. updateStuff polls that count every 0.1 s and rebuilds the grid of link items
 * whenever it changes. Activate clears the grid and resets the stored count, so a first poll with
 * any offers rebuilds it.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class UIFreeShop : MonoBehaviour
{
    public GameObject facebookConnect;
    public GameObject facebookInviteFriend;
    public GameObject facebookLike;
    public GameObject facebookRate;
    public GameObject subscribeYoutube;
    public UIGrid grid;
    public UILinkItem item;
    public GameObject inapp;
    /// <summary>
    /// Last count seen by updateStuff. Zero forces a rebuild unless checkItems also returns zero.
    /// </summary>
    int items;

    protected void Start()
    {
        useGUILayout = false;
    }

    /// <summary>
    /// Also toggles the entries as a side effect of checkItems.
    /// </summary>
    public bool HasItems()
    {
        return checkItems() > 0;
    }

    protected void Activate()
    {
        items = 0;
        foreach (UILinkItem linkItem in grid.GetComponentsInChildren<UILinkItem>())
        {
            DestroyImmediate(linkItem.gameObject);
        }
        StartCoroutine(updateStuff());
    }

    private IEnumerator updateStuff()
    {
        // Keeps polling until the coroutine is stopped, such as when the object is deactivated.
        while (true)
        {
            if (checkItems() == items)
            {
                yield return new WaitForSeconds(0.1f);
                continue;
            }

            items = checkItems();
            foreach (UILinkItem linkItem in grid.GetComponentsInChildren<UILinkItem>())
                DestroyImmediate(linkItem.gameObject);

            foreach (LinkInfo info in ProductInfo.Instance.links)
            {
                // Already-clicked links are skipped. A link with one specific title is also
                // skipped unless ChamAdCheck.ShouldShowMagic is set.
                if (GSApp.GameClicked(info))
                    continue;
                if (info.title == "Trial Xtreme 4" && !ChamAdCheck.ShouldShowMagic) // temp
                {
                    continue;
                }
                UILinkItem linkItem = item.Clone<UILinkItem>();
                linkItem.info = info;
                linkItem.IsFromFreeShop = true;

                linkItem.transform.parent = grid.transform;
                linkItem.transform.localPosition = Vector3.zero;
                linkItem.transform.localScale = Vector3.one;
                linkItem.transform.localRotation = Quaternion.identity;
            }
            grid.Reposition();

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Counts one offer for each visible social or subscribe entry plus each unclicked link.
    /// Example: not logged in, never logged in, never subscribed, and two unclicked links gives 1 +
    /// 1 + 2 = 4.
    /// </summary>
    private int checkItems()
    {
        int result = 0;

        bool connected = Social.IsLoggedIn;
        bool connectionAccess = !connected && (!GSApp.HasEverLoggedInFb);
        facebookConnect.SetActive(connectionAccess);
        if (connectionAccess) result++;
        bool inviteAccess = connected && (!GSApp.HasEverInvitedFriend);
        facebookInviteFriend.SetActive(inviteAccess);
        if (inviteAccess) result++;
        bool likeAccess = connected && (!GSApp.HasEverLiked);
        facebookLike.SetActive(likeAccess);
        if (likeAccess) result++;
        bool rateAccess = (!GSApp.HasEverRated);
        // The rate entry is always hidden, so the check below never adds to the count.
        facebookRate.SetActive(false);
        if (rateAccess && facebookRate.activeSelf) result++;
        bool subscribeAccess = (!GSApp.HasEverSubscribedYoutube);
        subscribeYoutube.SetActive(subscribeAccess);
        if (subscribeAccess) result++;
        foreach (LinkInfo info in ProductInfo.Instance.links)
        {
            if (!GSApp.GameClicked(info))
                result++;
        }

        return result;
    }

    private void OfferWallClick()
    {
        print("offerWall");
        VidoeCheck.showVideo();
    }

    void Back()
    {
        UI.instance.ShowPanel(inapp);
    }

    void FacebookLogin()
    {
        Social.Login();
    }

    void Like()
    {
        Social.Like();
    }

    void Invite()
    {
        Social.Invite();
    }
}
