/*
 * Sets up the app's culture, logic systems, resources, status bar color and notification manager,
 * then hands the first page to UISys. InitNavigation needs AppLogicSystems.Create to have run
 * first, since it checks Is_create_sys. The lifecycle overrides record the state in LR_app_state
 * and broadcast sleep and resume as a NOTIFY_APP_STATE command. ChangeLanguage reapplies the
 * culture and rebuilds navigation.
 */
using FenroTro.AppContents.Model;
using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Systems;
using static FenroTro.AppLogic.Systems.InfoSys;
using FenroTro.Localization;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenroTro
{
	public partial class App : Application
	{
		public LRAppState LR_app_state { get; private set; }

		public App (AppCreationType creation_type = AppCreationType.NORMAL, string data_param = "")
		{
			// 他のインスタンスの生成、初期化より前に先取りして必要な情報を初期化する
			Common_local_info.PreInit ();

			SetLocale ();
			AppLogicSystems.Create ();
			InitializeComponent ();
			InitStatusBarColor ();

			// LocalNotificationのためのinit
			// PNS版ではPNS準備できてないとクラッシュしちゃうのでここで
			DependencyService.Get<Services.INotificationManager> ().Initialize ();

			InitNavigation (creation_type, data_param);
			
			Util.ReadyInterstitialAdByAdMob ();
			Util.ReadyRewardedAdByAdMob ();
		}


		void SetLocale ()
		{
			// On any other platform the culture is left unchanged.
			if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android) {
				ILocalize localize = DependencyService.Get<ILocalize> ();
				if (localize != null) {
					var cur_ci = localize.GetCurrentCultureInfo ();
					Res.Culture = cur_ci;
					localize.SetLocale (cur_ci);
				} else {
					// With no ILocalize service registered, only the resource culture is set and
					// the platform locale is left as is.
					Res.Culture = Util.GetCurCultureInfo ();
				}
			}
		}

		Task InitNavigation (AppCreationType creation_type, string data_param)
		{
			// If system creation failed, navigation is skipped and an already completed false task
			// is returned.
			if (!AppLogicSystems.Instance.Is_create_sys) {
				return Task.FromResult<bool>(false);
			}

			return UISys.Get.InitializeAsync (creation_type, data_param);
		}


		protected override void OnStart ()
		{
			// Start only records the state; unlike sleep and resume it broadcasts nothing.
			LR_app_state = LRAppState.start;
		}
		protected override void OnSleep ()
		{
			LR_app_state = LRAppState.sleep;
			Util.TMCSendByCMD<LRAppStateData> (new LRAppStateData (LR_app_state), ClassCmdID.NOTIFY_APP_STATE);
		}
		protected override void OnResume ()
		{
			LR_app_state = LRAppState.resume;
			// Pending local notifications are cancelled before the resume state is broadcast.
			Util.CancelAllPendingLocalNotification ();
			Util.TMCSendByCMD<LRAppStateData> (new LRAppStateData (LR_app_state), ClassCmdID.NOTIFY_APP_STATE);
		}


		void InitStatusBarColor ()
		{
			object value;
			// The color is applied only when the resource exists and is a Color.
			if (Resources.TryGetValue ("PrimaryColor700", out value) && value is Color) {
				var color = (Color)value;
				Util.SetStatusBarColor (color);
			}
		}


		public void ChangeLanguage ()
		{
			SetLocale ();
			InitNavigation (AppCreationType.NORMAL, "");
		}
	}
}
