using Android.App;
using Android.Content;

namespace FenroTro.Droid
{
    /// <summary>
    /// Receives the broadcast of an alarm set by AndroidNotificationManager and shows its
    /// notification. When Android started the app's process for the alarm alone, it makes the
    /// manager first.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = false)]
    public class AlarmHandler : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            if (AndroidNotificationManager.Instance == null)
            {
                new AndroidNotificationManager().Initialize();
            }

            AndroidNotificationManager.Instance.ShowByAlarmManager(
                intent.GetIntExtra(AndroidNotificationManager.AlarmReqCode, AndroidNotificationManager.INVALID_PENDING_INTENT_ID),
                intent.GetStringExtra(AndroidNotificationManager.DataKey),
                intent.GetStringExtra(AndroidNotificationManager.TitleKey),
                intent.GetStringExtra(AndroidNotificationManager.MessageKey));
        }
    }
}
