/*
 * One notification row. UpdateItem fills the text from a localized template with the opponent's
 * name and the level title, and asks Social for the avatar. The play and remove actions pass this
 * view to the nearest parent UINotifications.
 */
using UnityEngine;

public class UINotificationView : MonoBehaviour
{
    public Notification notification;

	public UITexture Avatar;
    public UILabel Text;
    public UIButton PlayButton;
    public UIButton RemoveButton;

    public void UpdateItem()
    {
		Text.text = string.Format(Localizator.Get(LocalizatorStrings.BeatYou), notification.opponentName, ProductInfo.Instance.GetLevel(notification.levelId).Title);
        Social.GetAvatar(notification.opponentId, Avatar);
    }

    private void Fight()
    {
        var parent = ComponentUtils.GetParentComponent<UINotifications>(this);
		parent.Fight(this);
    }

    private void Remove()
    {
        var parent = ComponentUtils.GetParentComponent<UINotifications>(this);
        parent.RemoveItem(this);
    }
}
