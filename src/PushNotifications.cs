/*
 * Holds one device token string for the whole process, empty at start.
 */
using UnityEngine;

public class PushNotifications : MonoBehaviour
{
    public static string DeviceToken = string.Empty;
}
