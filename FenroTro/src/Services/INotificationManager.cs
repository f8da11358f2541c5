/*
 * Contract for local notifications: initialize, send now or at an optional time, receive, cancel
 * all pending or the last one, and raise NotificationReceived.
 */
using System;

namespace FenroTro.Services
{
    public interface INotificationManager
    {
        event EventHandler NotificationReceived;
        void Initialize();
        void SendNotification(string data, string title, string message, DateTime? notifyTime = null);
        void ReceiveNotification(string data, string title, string message);
        void CancelAllPendingLocalNotification();
        void CancelLastLocalNotification();
    }
}
