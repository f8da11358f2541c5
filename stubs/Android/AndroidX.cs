// Stand-in for AndroidX.Core: the notification builder FenroTro.Droid calls.
using Android.App;
using Android.Content;

namespace AndroidX.Core.App
{
    public static class NotificationCompat
    {
        public class Builder
        {
            readonly Notification _notification = new Notification();

            public Builder(Context context, string channel_id) => _notification.ChannelId = channel_id;

            public Builder SetAutoCancel(bool auto_cancel) { _notification.AutoCancel = auto_cancel; return this; }
            public Builder SetContentIntent(PendingIntent intent) { _notification.ContentIntent = intent; return this; }
            public Builder SetContentTitle(string title) { _notification.Title = title; return this; }
            public Builder SetContentText(string text) { _notification.Text = text; return this; }
            public Builder SetSmallIcon(int icon) { _notification.SmallIcon = icon; return this; }
            public Builder SetDefaults(int defaults) { _notification.Defaults = defaults; return this; }
            /// <summary>
            /// Returns one shared notification that later setters still change; AndroidX builds a
            /// new one on each call.
            /// </summary>
            public Notification Build() => _notification;
        }
    }
}
