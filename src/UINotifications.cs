/*
 * Lists the notifications held by NotificationController and starts a race against one of them.
 * Activate builds one cloned view per notification and then marks all of them as read. RemoveItem
 * deletes a notification and its row. Fight hides the list, loads the opponent's recorded run from
 * the server, and then loads its level.
 */
using UnityEngine;

public class UINotifications : MonoBehaviour
{
	public UINotificationView ViewSource;
	public UIGrid Grid;

	public UILabel ProgressLabel;

	public GameObject Back;
	
	void Start()
	{
        useGUILayout = false;
	}
	
	void Activate()
	{
        Initialize();
        
        NotificationController.SetAllReaded();
    }

    void Initialize()
    {
		// Fight leaves the grid hidden, so it is turned back on here.
		Grid.gameObject.SetActive(true);
		
        ProgressLabel.text = Localizator.Get(LocalizatorStrings.LoadingNotifications);

        // убили всех
        foreach (UINotificationView toDel in Grid.GetComponentsInChildren<UINotificationView>())
            DestroyImmediate(toDel.gameObject);

        foreach (Notification notification in NotificationController.Notifications)
        {
            var view = ViewSource.Clone();
            view.notification = notification;
            view.transform.parent = Grid.transform;
            view.transform.localPosition = Vector3.zero;
            view.transform.localScale = Vector3.one;
            view.transform.localRotation = Quaternion.identity;
            view.UpdateItem();
        }

        Grid.Reposition();
        ProgressLabel.text = string.Empty;
    }

    public void RemoveItem(UINotificationView view)
    {
        GALocal.FlurryEvent("Delete message notification");
        // The controller entry is removed by id first, then its row is destroyed and the grid
        // closes the gap at once.
        NotificationController.Delete(view.notification.id);
        DestroyImmediate(view.gameObject);
        Grid.Reposition();
    }

    public void Fight(UINotificationView view)
    {
		Grid.gameObject.SetActive(false);
		
		ProgressLabel.text = Localizator.Get(LocalizatorStrings.LoadingShadow);
		ProgressLabel.gameObject.SetActive(true);
		
		
        // The loading label stays until the callback runs. The score id is sent as a string, and
        // the result becomes the level's OpponentScore before the level loads.
        Server.LoadShadow(view.notification.scoreId.ToString(), (scoreInfo) =>
        {
			var li = ProductInfo.Instance.GetLevel(view.notification.levelId);
            GALocal.FlurryEvent("Start race from notification", li.Title);

            li.OpponentScore = scoreInfo;
   
            ProgressLabel.text = Localizator.Get(LocalizatorStrings.LoadingLevel);
            UI.instance.LoadLevel(li);
            ProgressLabel.gameObject.SetActive(false);
        });
    }
}
