/*
 * One entry in the list of external links. Start fills the title and sprite from info, removes the
 * coin badge if the link was already clicked, and attaches an analytics click tracker. The first
 * click on a link opens its URL and credits 100 coins, once per link.
 */
using UnityEngine;

public class UILinkItem : MonoBehaviour
{
    public LinkInfo info;
    public UILabel title;
    public UISlicedSprite image;
    public Material material;
    public GameObject plusCoins;
    public UILabel plusCoinsLabel;

    public bool IsFromFreeShop;

    // Use this for initialization
    protected void Start()
    {
        this.plusCoins.SetActive(true);
        if(GSApp.GameClicked(this.info))
        {
            Destroy(this.plusCoins.gameObject);
        }
        title.text = info.title;
        image.spriteName = info.spriteName;
        var gaClick = this.gameObject.AddComponent<GAClick>();
        gaClick.Action = (IsFromFreeShop ? GALocal.Actions.GetForFree : GALocal.Actions.GetMoreGames);
        gaClick.Label = info.title;
    }

    protected void OnClick()
    {
        AdMob.SkipNextFocusCount = true;
        Application.OpenURL(info.url);
        // GSApp.ClickGame records the link, so later clicks only open the URL. The badge is
        // destroyed together with the reward.
        if (!GSApp.GameClicked(this.info))
        {
            GSApp.Moneys += 100;
            GSApp.ClickGame(this.info);
            Destroy(this.plusCoins.gameObject);
        }
    }
}
