/*
 * Shows Android local notifications immediately, or schedules them with AlarmManager so that a
 * broadcast to AlarmHandler fires at the requested time. Scheduled requests are kept in a
 * dictionary keyed by request code. Firing one goes through ShowByAlarmManager, which removes that
 * entry and shows the notification, and the cancel methods use the same dictionary. Show posts
 * through _manager, which only CreateNotificationChannel assigns, so Initialize or a first
 * SendNotification must run before it. ReceiveNotification is separate and just raises
 * NotificationReceived with the given texts.
 */
using System;
using System.Collections.Generic;
using FenroTro.Services;

using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using Xamarin.Forms;

[assembly: Dependency(typeof(FenroTro.Droid.AndroidNotificationManager))]

namespace FenroTro.Droid
{
    public class AndroidNotificationManager : INotificationManager
    {
        const string channelId = "default";
        const string channelName = "Default";
        const string channelDescription = "The default channel for notifications.";

        public const string AlarmReqCode = "alarm_req_code";
        public const string TitleKey = "title";
        public const string MessageKey = "message";
        public const string DataKey = "data";

        /// <summary>
        /// channelInitialized lets SendNotification create the channel lazily. messageId is the id
        /// of the next posted notification. pendingIntentId is shared by alarm and tap intents, so
        /// every PendingIntent gets its own request code.
        /// </summary>
        bool channelInitialized = false;
        int messageId = 0;
        int pendingIntentId = 0;

        public const int INVALID_PENDING_INTENT_ID = -1;
        /// <summary>
        /// Holds the notification id that CancelLastLocalNotification last cancelled, so repeated
        /// calls don't cancel the same id again.
        /// </summary>
        int _last_del_message_id = INVALID_PENDING_INTENT_ID;

        NotificationManager _manager;
        /// <summary>
        /// Scheduled alarm intents keyed by request code, kept so they can be cancelled later.
        /// </summary>
        Dictionary<int, PendingIntent> _dic_alarm_pending_intent = new Dictionary<int, PendingIntent>();

        public event EventHandler NotificationReceived;

        public static AndroidNotificationManager Instance { get; private set; }

        /// <summary>
        /// Creates the channel and publishes this object through the static Instance.
        /// </summary>
        public void Initialize()
        {
            CreateNotificationChannel();

            Instance = this;
        }

        /// <summary>
        /// With notifyTime set, the notification is deferred to an alarm carrying the same extras.
        /// Without it, the notification is shown at once.
        /// </summary>
        public void SendNotification(string data, string title, string message, DateTime? notifyTime = null)
        {
            if (!channelInitialized)
            {
                CreateNotificationChannel();
            }

            if (notifyTime != null)
            {
                Intent alarmIntent = new Intent(global::Android.App.Application.Context, typeof(AlarmHandler));

                // The request code is both the PendingIntent request code and the dictionary key,
                // and it also travels in the extras.
                int alarm_req_code = pendingIntentId++;
                alarmIntent.PutExtra(AlarmReqCode, alarm_req_code);
                alarmIntent.PutExtra(DataKey, data);
                alarmIntent.PutExtra(TitleKey, title);
                alarmIntent.PutExtra(MessageKey, message);

                // With CancelCurrent, an existing matching PendingIntent is replaced, and the
                // distinct request code keeps separate alarms apart.
                PendingIntent pendingIntent = PendingIntent.GetBroadcast(global::Android.App.Application.Context, alarm_req_code, alarmIntent, PendingIntentFlags.CancelCurrent);
                long notifyTimeUnix = GetNotifyTime(notifyTime.Value);

                AlarmManager alarmManager = global::Android.App.Application.Context.GetSystemService(global::Android.Content.Context.AlarmService) as AlarmManager;
                // RtcWakeup expects wall-clock milliseconds since the Unix epoch (UTC) and wakes
                // the device.
                alarmManager.Set(AlarmType.RtcWakeup, notifyTimeUnix, pendingIntent);

                AddAlarmPendingData(alarm_req_code, pendingIntent);
            }
            else
            {
                Show(data, title, message);
            }
        }

        /// <summary>
        /// Each stored intent is removed from AlarmManager and also cancelled itself, and then the
        /// dictionary is emptied.
        /// </summary>
        public void CancelAllPendingLocalNotification()
        {
            if (_dic_alarm_pending_intent.Count <= 0)
            {
                return;
            }

            AlarmManager alarmManager = global::Android.App.Application.Context.GetSystemService(global::Android.Content.Context.AlarmService) as AlarmManager;

            foreach (var pending_Intent in _dic_alarm_pending_intent.Values)
            {
                if (alarmManager != null)
                {
                    alarmManager.Cancel(pending_Intent);
                }

                pending_Intent.Cancel();
            }

            _dic_alarm_pending_intent.Clear();
        }

        /// <summary>
        /// messageId minus one is the id of the most recent Show. After three notifications,
        /// messageId is 3, so id 2 is cancelled, and a second call returns at the equality check.
        /// With none shown, -1 equals the initial _last_del_message_id, so nothing happens.
        /// </summary>
        public void CancelLastLocalNotification()
        {
            if (_manager == null || messageId < 0)
            {
                return;
            }

            int last_del_message_id = messageId - 1;

            if (last_del_message_id == _last_del_message_id)
            {
                return;
            }

            _last_del_message_id = last_del_message_id;
            _manager.Cancel(last_del_message_id);
        }

        private void AddAlarmPendingData(int pending_intent_id, PendingIntent pending_Intent)
        {
            _dic_alarm_pending_intent[pending_intent_id] = pending_Intent;
        }

        /// <summary>
        /// Codes at or below -1 are ignored.
        /// </summary>
        private void DelAlarmPendingData(int pending_intent_id)
        {
            if (pending_intent_id <= INVALID_PENDING_INTENT_ID)
            {
                return;
            }
            _dic_alarm_pending_intent.Remove(pending_intent_id);
        }

        public void ReceiveNotification(string data, string title, string message)
        {
            NotificationEventArgs e = new NotificationEventArgs
            {
                Data = data,
                Title = title,
                Message = message,
            };
            // Subscribers receive a null sender.
            NotificationReceived?.Invoke(null, e);
        }

        /// <summary>
        /// Drops the fired alarm's entry so that CancelAllPendingLocalNotification no longer tries
        /// to cancel it.
        /// </summary>
        public void ShowByAlarmManager(int alarm_req_code, string data, string title, string message)
        {
            DelAlarmPendingData(alarm_req_code);

            Show(data, title, message);
        }

        public void Show(string data, string title, string message)
        {
            Intent intent = new Intent(global::Android.App.Application.Context, typeof(MainActivity));
            intent.PutExtra(DataKey, data);
            intent.PutExtra(TitleKey, title);
            intent.PutExtra(MessageKey, message);

            // A fresh request code with UpdateCurrent gives each notification its own tap intent
            // and extras for MainActivity.
            PendingIntent pendingIntent = PendingIntent.GetActivity(global::Android.App.Application.Context, pendingIntentId++, intent, PendingIntentFlags.UpdateCurrent);

            // AutoCancel dismisses the notification on tap, and it uses the default sound and
            // vibration.
            var notification = new NotificationCompat.Builder(global::Android.App.Application.Context, channelId)
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent)
                .SetContentTitle(title)
                .SetContentText(message)
                .SetSmallIcon(Resource.Drawable.goku_black)
                .SetDefaults((int)NotificationDefaults.Sound | (int)NotificationDefaults.Vibrate)
                .Build();

            _manager.Notify(messageId++, notification);
        }

        void CreateNotificationChannel()
        {
            // _manager is assigned on every API level, and only the channel creation depends on
            // Android 8.0 or later.
            _manager = (NotificationManager)global::Android.App.Application.Context.GetSystemService(global::Android.Content.Context.NotificationService);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var javaNotifyChannelName = new Java.Lang.String(channelName);

                var channel = new NotificationChannel(channelId, javaNotifyChannelName, NotificationImportance.Default)
                {
                    Description = channelDescription
                };
                _manager.CreateNotificationChannel(channel);
            }

            channelInitialized = true;
        }

        private long GetNotifyTime(DateTime notifyTime)
        {
            // Times of Local or Unspecified kind are treated as local and converted to UTC.
            DateTime utcTime = TimeZoneInfo.ConvertTimeToUtc(notifyTime);
            // epochDiff is the number of seconds from DateTime.MinValue to 1970-01-01. Shifting by
            // it makes Ticks count from the epoch, and dividing by 10000 turns ticks into
            // milliseconds. For example, 1970-01-01 00:00:01 UTC becomes 10,000,000 ticks, which
            // gives 1000.
            double epochDiff = (new DateTime(1970, 1, 1) - DateTime.MinValue).TotalSeconds;
            long utcAlarmTimeInMillisec = utcTime.AddSeconds(-epochDiff).Ticks / 10000;
            return utcAlarmTimeInMillisec;
        }
    }
}
