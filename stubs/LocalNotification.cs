// Stand-in for the phone's notification service: it keeps and logs what is scheduled.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
    public static List<(int id, string message)> Scheduled = new List<(int, string)>();

    public static void CancelNotification(int id)
    {
        if (Scheduled.RemoveAll(n => n.id == id) > 0)
        {
            Debug.Log("LocalNotification: " + id + " cancelled");
        }
    }

    /// <summary>
    /// Ignores colour, sound, vibration, lights and icon, which the plugin applies.
    /// </summary>
    public static void SendRepeatingNotification(int id, long delay, long timeout, string title, string message, Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon)
    {
        Scheduled.Add((id, message));
        Debug.Log("LocalNotification: " + id + " in " + delay + " s, then every " + timeout + " s: " + title + ": " + message);
    }
}
