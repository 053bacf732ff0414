/*
 * Unity component with four static notification methods; each body is empty, so calls return
 * immediately.
 */
using UnityEngine;

public class NotificationsHandler : MonoBehaviour
{
    public static void NotifyNow()
    {
    }

    public static void ScheduleNotifiy()
    {
    }

    public static void UnNotify()
    {
    }

    public static void CancelAll()
    {
    }
}
