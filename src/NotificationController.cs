/*
 * Keeps up to 20 notifications, highest id first, both in memory and in PlayerPrefs, along with a
 * count of unread ones. The static constructor loads the stored list. CheckUpdate adds whatever
 * the server returns, confirms those ids back to the server and saves. Stored records are JSON
 * texts joined by '|', so Save escapes that character inside each record.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NotificationController
{
    private const string _storageName = "Notifications";
    private const char _delimiter = '|';
    private const int _maxNotificationStored = 20;

    static NotificationController()
    {
        notifications = new List<Notification>();

        if(PlayerPrefs.HasKey(_storageName))
        {
            string json = PlayerPrefs.GetString(_storageName);

            // An empty stored string means zero notifications, which is what Save writes for an
            // empty list; splitting it would yield one empty record.
            if(json != string.Empty)
            {
                string[] notificationJsons = json.Split(_delimiter);

                foreach(string notificationJson in notificationJsons)
                {
                    notifications.Add(new Notification(notificationJson.hashtableFromJson()));
                    if (notifications[notifications.Count - 1].isNew) newCount++;
                }

                Sort();
            }
        }
    }

    public static List<Notification> Notifications { get { return notifications; } }

    public static int NewCount { get { return newCount; } }

    public static void CheckUpdate(Action callback)
    {
        List<int> idsToDelete = new List<int>();

        Server.GetNotifications((Notification[] newNotifications) =>
        {
            foreach (Notification notification in newNotifications)
            {
                notification.isNew = true;
                newCount++;
                idsToDelete.Add(notification.id);
                notifications.Add(notification);
            }

            Sort();

            // Confirming and saving happen only when the server returned something; the callback
            // runs either way.
            if(idsToDelete.Count > 0)
            {
                Server.ConfirmNotifications(idsToDelete.ToArray());
                Save();
            }

            callback();
        });
    }

    public static void SetAllReaded()
    {
        newCount = 0;

        foreach (Notification notification in notifications)
        {
            notification.isNew = false;
        }

        Save();
    }

    public static void Delete(int idToDelete)
    {
        Notification toDelete = notifications.Find((x) => x.id == idToDelete);

        if (toDelete != null)
        {
            notifications.Remove(toDelete);
            Save();
        }
    }

    private static void Sort()
    {
        // Sorts by descending id, so ids 3, 9, 5 become 9, 5, 3.
        notifications.Sort((a, b) => System.Collections.Comparer.Default.Compare(b.id, a.id));

        if(notifications.Count > _maxNotificationStored)
        {
            // For example, 23 entries lose the last 3, which are the lowest ids.
            notifications.RemoveRange(_maxNotificationStored, notifications.Count - _maxNotificationStored);
        }
    }

    private static void Save()
    {
        string json = string.Empty;
        
        foreach(Notification notification in notifications)
        {
            notification.SourceHash["isNew"] = notification.isNew;
            // Each record is followed by '|', and TrimEnd then drops the final one, so two records
            // A and B are stored as A|B.
            json += notification.SourceHash.toJson().Replace(_delimiter.ToString(), "\\u007c") + _delimiter;
        }

        PlayerPrefs.SetString(_storageName, json.TrimEnd(_delimiter));
        PlayerPrefs.Save();
    }

    private static List<Notification> notifications;
    /// <summary>
    /// Raised on load and for each fetched notification; only SetAllReaded sets it back to zero.
    /// </summary>
    private static int newCount;
}
