// Stand-in for the LocalNotification Android plugin: the phone's notification is printed.
using System;
using UnityEngine;

public class LocalNotification
{
    public enum NotificationExecuteMode { Inexact }

    public static void SendNotification(int id, long delay, string title, string message, Color32 bgColor,
        bool sound, bool vibrate, bool lights, string bigIcon, NotificationExecuteMode executeMode)
    {
        Console.WriteLine("notification " + title + ": " + message);
    }
}
