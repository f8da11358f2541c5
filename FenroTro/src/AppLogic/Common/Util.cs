/*
 * Static helpers shared across the app, with no instance state of their own. Device features such
 * as vibration, permissions, soft-input mode, ads and local notifications go through
 * Xamarin.Essentials or through platform services resolved from DependencyService. Files and
 * embedded resources are opened as streams, optionally passed through AES decryption, and handed
 * to the XML loaders, which close them. MessagingCenter wrappers turn numeric API, command or
 * message numbers into string message IDs. User-data and client-DB lookups return shared empty
 * sentinels instead of null. Prediction lookups pick their source table from the user's
 * recommend_step, and rating values are converted to stars at a 2:1 ratio and formatted through
 * localized text IDs.
 */
using FenroTro.AppData;
using FenroTro.AppContents.Model;
using FenroTro.AppLogic.Data;
using FenroTro.AppLogic.Systems;
using FenroTro.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace FenroTro.AppLogic.Common
{
	public class Util
	{
		/// <summary>
		/// Vibrates for the given number of seconds, 0.5 by default. Both catch blocks swallow
		/// every failure, so on a device without a vibrator the call silently does nothing.
		/// </summary>
		public static void DoVibrate(double second = 0.5)
		{
			try
			{
				Vibration.Vibrate(TimeSpan.FromSeconds(second));
			}
			catch (FeatureNotSupportedException)
			{
				// Feature not supported on device
			}
			catch (Exception)
			{
				// Other error has occurred.
			}
		}

		/// <summary>
		/// Stops any running vibration. As in DoVibrate, every exception is swallowed, so this is
		/// safe to call even when nothing is vibrating or the feature is missing.
		/// </summary>
		public static void CancelVibrate()
		{
			try
			{
				Vibration.Cancel();
			}
			catch (FeatureNotSupportedException)
			{
				// Feature not supported on device
			}
			catch (Exception)
			{
				// Other error has occurred.
			}
		}

		public static void CloseApp()
		{
			// DependencyService returns null when no platform implementation is registered. The
			// method then returns without doing anything instead of throwing.
			IAppControlService app_control_service = DependencyService.Get<IAppControlService>();
			if (null == app_control_service)
			{
				return;
			}
			app_control_service.CloseApplication();
		}

		public static void SetStatusBarColor(Color color)
		{
			IAppControlService app_control_service = DependencyService.Get<IAppControlService>();
			if (null == app_control_service)
			{
				return;
			}
			app_control_service.SetStatusBarColor(color);
		}

		/// <summary>
		/// The ramen number is turned into a string and passed to the notification manager with the
		/// title, message and time. If no manager is registered, the call is a no-op.
		/// </summary>
		public static void SendLocalNotification(uint ramen_no, string title, string msg, DateTime notify_time)
		{
			INotificationManager notification_manager = DependencyService.Get<INotificationManager>();
			if (null == notification_manager)
			{
				return;
			}
			notification_manager.SendNotification(ramen_no.ToString(), title, msg, notify_time);
		}

		/// <summary>
		/// Returns quietly when no notification manager is registered, like the other notification
		/// helpers.
		/// </summary>
		public static void CancelAllPendingLocalNotification()
		{
			INotificationManager notification_manager = DependencyService.Get<INotificationManager>();
			if (null == notification_manager)
			{
				return;
			}
			notification_manager.CancelAllPendingLocalNotification();
		}

		public static void CancelLastLocalNotification()
		{
			INotificationManager notification_manager = DependencyService.Get<INotificationManager>();
			if (null == notification_manager)
			{
				return;
			}
			notification_manager.CancelLastLocalNotification();
		}

		/// <summary>
		/// Checks the status first and requests the permission only when it is not already granted.
		/// A null permission returns Disabled without asking the platform anything.
		/// </summary>
		public static async Task<PermissionStatus> CheckAndRequestPermissionAsync<T>(T permission)
			where T : Permissions.BasePermission
		{
			if (null == permission)
			{
				return PermissionStatus.Disabled;
			}

			var status = await permission.CheckStatusAsync();
			if (PermissionStatus.Granted != status)
			{
				// On iOS a Denied status is returned as it is, without a second request. Other
				// platforms go on to request again.
				if (PermissionStatus.Denied == status && Xamarin.Essentials.DeviceInfo.Platform == DevicePlatform.iOS)
				{
					return status;
				}

				permission.ShouldShowRationale();

				status = await permission.RequestAsync();
			}
			return status;
		}

		/// <summary>
		/// Returns true only for Granted. A Denied result also shows a localized popup, which is
		/// not awaited, so the method can return before the popup is dismissed; any other
		/// non-granted status returns false with no message.
		/// </summary>
		public static async Task<bool> TryCheckAndRequestPermissionCamera()
		{
			var status = await CheckAndRequestPermissionAsync<Permissions.Camera>(new Permissions.Camera());
			bool is_granted = (PermissionStatus.Granted == status);
			if (PermissionStatus.Denied == status)
			{
				UISys.Get.ShowPopupMSGOneBtnAsync(ClientDB.GetText("TXT_ID_M_NEED_PERMISSION_CAMERA"), null);
			}
			return is_granted;
		}

		/// <summary>
		/// Has an effect only on Android. Other platforms ignore the call, and so does Android when
		/// the platform configuration cannot be obtained.
		/// </summary>
		static void SetWindowsSoftInputModeAdjust(WindowSoftInputModeAdjust mode)
		{
			var platform = Device.RuntimePlatform;
			if (platform == Device.Android)
			{
				var win_config_application = Xamarin.Forms.Application.Current.On<Android>();
				if (null == win_config_application)
				{
					return;
				}

				Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application.UseWindowSoftInputModeAdjust(win_config_application, mode);
			}
		}

		public static void SetResizeInWindowsSoftInputModeAdjust()
		{
			SetWindowsSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
		}

		public static void SetPanInWindowsSoftInputModeAdjust()
		{
			SetWindowsSoftInputModeAdjust(WindowSoftInputModeAdjust.Pan);
		}

		/// <summary>
		/// The ad helpers are async void, so callers cannot await them or catch their exceptions.
		/// Each one resolves IAdmobService fresh on every call.
		/// </summary>
		public static async void ReadyInterstitialAdByAdMob()
		{
			IAdmobService admob_service = DependencyService.Get<IAdmobService>();
			await admob_service.ReadyInterstitialAd();
		}

		public static async void ShowInterstitialAdByAdMob()
		{
			IAdmobService admob_service = DependencyService.Get<IAdmobService>();
			await admob_service.DisplayInterstitialAd();
		}

		public static async void ReadyRewardedAdByAdMob()
		{
			IAdmobService admob_service = DependencyService.Get<IAdmobService>();
			await admob_service.ReadyRewardedAd();
		}

		public static async void ShowRewardedAdByAdMob()
		{
			IAdmobService admob_service = DependencyService.Get<IAdmobService>();
			await admob_service.DisplayRewardedAd();
		}

		/// <summary>
		/// Synchronous, unlike the other ad helpers: it returns the service's readiness flag
		/// directly.
		/// </summary>
		public static bool IsReadyRewardedAdByAdMob()
		{
			IAdmobService admob_service = DependencyService.Get<IAdmobService>();
			return admob_service.IsReadyRewardedAd();
		}

		public static string GetFilePath(string file_name)
		{
			// Resolves the file name under the app's LocalApplicationData folder. GetFileStream
			// and LoadXDocument both read from this location.
			return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), file_name);
		}

		/// <summary>
		/// Returns null when the file does not exist. Otherwise the caller owns the returned stream
		/// and must close it, which the Load* helpers do. With is_encrypt set, the file stream is
		/// wrapped in a decrypting CryptoStream, so reads return plaintext.
		/// </summary>
		public static Stream GetFileStream(string file, bool is_encrypt = false)
		{
			string file_path = GetFilePath(file);
			if (!File.Exists(file_path))
			{
				return null;
			}
			Stream file_stream = File.OpenRead(file_path);

			if (is_encrypt)
			{
				file_stream = ReadDecryptAESStream(file_stream);
			}

			if (null == file_stream)
			{
				return null;
			}
			return file_stream;
		}

		public static Stream GetFileStreamFromEmbeddedResource(string file, bool is_encrypt = false)
		{
			Assembly assembly = IntrospectionExtensions.GetTypeInfo(typeof(Util)).Assembly;
			if (null == assembly)
			{
				return null;
			}

			// Resource names are the default namespace plus the dotted path, e.g. "xml.data.xml"
			// becomes "FenroTro.AppRes.xml.data.xml".
			string file_path = "FenroTro.AppRes." + file;
			// GetManifestResourceStream gives null for an unknown resource name.
			// ReadDecryptAESStream passes null through, so a missing resource ends as a null
			// result either way.
			Stream file_stream = assembly.GetManifestResourceStream(file_path);

			if (is_encrypt)
			{
				file_stream = ReadDecryptAESStream(file_stream);
			}

			if (null == file_stream)
			{
				return null;
			}
			return file_stream;
		}

		/// <summary>
		/// Returns null when the file is missing or fails to parse, because parse exceptions are
		/// swallowed. The stream is closed on both the failure path and the success path.
		/// </summary>
		public static XDocument LoadXDocument(string xml_file, bool is_encrypt = false)
		{
			Stream stream = GetFileStream(xml_file, is_encrypt);
			if (null == stream)
			{
				return null;
			}

			XDocument xml_doc = null;
			try
			{
				xml_doc = XDocument.Load(stream);
			}
			catch (Exception)
			{
			}
			if (null == xml_doc)
			{
				stream.Close();
				return null;
			}
			stream.Close();
			return xml_doc;
		}

		/// <summary>
		/// Same flow as LoadXDocument, but the source is an embedded resource under the
		/// FenroTro.AppRes prefix instead of a local file.
		/// </summary>
		public static XDocument LoadXDocumentFromEmbeddedResource(string xml_file, bool is_encrypt = false)
		{
			Stream stream = GetFileStreamFromEmbeddedResource(xml_file, is_encrypt);
			if (null == stream)
			{
				return null;
			}

			XDocument xml_doc = null;
			try
			{
				xml_doc = XDocument.Load(stream);
			}
			catch (Exception)
			{
			}
			if (null == xml_doc)
			{
				stream.Close();
				return null;
			}
			stream.Close();
			return xml_doc;
		}

		/// <summary>
		/// Opens the file stream and delegates parsing to LoadXml(Stream). It then closes the
		/// stream, since that overload leaves the stream open.
		/// </summary>
		public static XmlDocument LoadXml(string xml_file, bool is_encrypt = false)
		{
			Stream stream = GetFileStream(xml_file, is_encrypt);
			if (null == stream)
			{
				return null;
			}

			XmlDocument xml_doc = LoadXml(stream);
			if (null == xml_doc)
			{
				stream.Close();
				return null;
			}

			stream.Close();
			return xml_doc;
		}

		/// <summary>
		/// Embedded-resource counterpart of LoadXml(string). It returns null if the resource is
		/// absent or cannot be parsed.
		/// </summary>
		public static XmlDocument LoadXmlFromEmbeddedResource(string xml_file, bool is_encrypt = false)
		{
			Stream stream = GetFileStreamFromEmbeddedResource(xml_file, is_encrypt);
			if (null == stream)
			{
				return null;
			}

			XmlDocument xml_doc = LoadXml(stream);
			if (null == xml_doc)
			{
				stream.Close();
				return null;
			}

			stream.Close();
			return xml_doc;
		}
		/// <summary>
		/// A parse error gives null, so callers can tell a failed load from an empty one.
		/// </summary>
		public static XmlDocument LoadXml(Stream stream)
		{
			// The stream stays open after this method returns; closing it is left to the caller.
			XmlReader xml_reader = XmlReader.Create(stream);
			XmlDocument xml_doc = new XmlDocument();
			try
			{
				xml_doc.Load(xml_reader);
			}
			catch (Exception)
			{
				return null;
			}
			return xml_doc;
		}

		/// <summary>
		/// Overwrites any existing file at the path, because append is false, and writes UTF-8.
		/// </summary>
		public static void SaveXml(string path, XmlDocument xml_doc)
		{
			using (TextWriter textWriter = new StreamWriter(path, false, Encoding.UTF8))
			{
				xml_doc.Save(textWriter);
			}
		}

		/// <summary>
		/// Maps type names from data definitions to DataValueType Type values. "int64" and "long"
		/// share one result, as do "uint64" and "ulong"; any unlisted name, including null, gives
		/// TYPE_NONE.
		/// </summary>
		public static Type ConvertDataValueType(string type)
		{
			switch (type)
			{
				case "bool": return DataValueType.TYPE_BOOL;
				case "int": return DataValueType.TYPE_INT;
				case "uint": return DataValueType.TYPE_UINT;
				case "int64":
				case "long": return DataValueType.TYPE_LONG;
				case "uint64":
				case "ulong": return DataValueType.TYPE_ULONG;
				case "float": return DataValueType.TYPE_FLOAT;
				case "double": return DataValueType.TYPE_DOUBLE;
				case "string": return DataValueType.TYPE_STRING;
				case "date": return DataValueType.TYPE_DATETIME;
			}
			return DataValueType.TYPE_NONE;
		}

		/// <summary>
		/// An unrecognized type string gives NONE.
		/// </summary>
		public static ServerApiParamDataType ConvertServerApiMetaDataType(string type)
		{
			switch (type)
			{
				case "single": return ServerApiParamDataType.SINGLE;
				case "list": return ServerApiParamDataType.LIST;
			}
			return ServerApiParamDataType.NONE;
		}
		
		/// <summary>
		/// An unrecognized category string gives NONE.
		/// </summary>
		public static ServerApiParamDataCategory ConvertServerApiMetaDataCategory(string category)
		{
			switch (category)
			{
				case "common": return ServerApiParamDataCategory.COMMON;
				case "temp_common": return ServerApiParamDataCategory.TEMP_COMMON;
				case "user_data": return ServerApiParamDataCategory.USER_DATA;
			}
			return ServerApiParamDataCategory.NONE;
		}

		/// <summary>
		/// Returns false when the JSON deserializes to null, for example the literal text null.
		/// Malformed JSON is not caught here, so Newtonsoft's exception reaches the caller.
		/// </summary>
		public static bool GetJsonDeserializeObject<T>(string serialized_data, ref T obj)
		{
			obj = JsonConvert.DeserializeObject<T>(serialized_data);
			if (obj != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Joins the usable key parts with underscores. A part that yields an empty string from
		/// GetKeyDataValue is skipped without leaving a separator. Example: [3u, null, "abc", 2.5]
		/// gives "3_abc", because null and double contribute nothing.
		/// </summary>
		public static string MakePrimaryKey(List<object> list_key)
		{
			int cnt = 0;
			var key_string_builder = new StringBuilder();
			foreach (var key in list_key)
			{
				string key_data = GetKeyDataValue(key);
				if ("" == key_data)
				{
					continue;
				}

				// cnt counts appended parts, so the underscore goes before every part except the
				// first one appended.
				if (1 <= cnt++)
				{
					key_string_builder.Append("_");
				}
				key_string_builder.Append(key_data);
				
			}
			return key_string_builder.ToString();
		}

		/// <summary>
		/// Params-array form of the list overload above, with identical joining and skipping rules.
		/// </summary>
		public static string MakePrimaryKey(params object[] list_key)
		{
			int cnt = 0;
			var key_string_builder = new StringBuilder();
			foreach (var key in list_key)
			{
				string key_data = GetKeyDataValue(key);
				if ("" == key_data)
				{
					continue;
				}

				if (1 <= cnt++)
				{
					key_string_builder.Append("_");
				}
				key_string_builder.Append(key_data);
			}
			return key_string_builder.ToString();
		}

		/// <summary>
		/// Only int, uint, long, ulong and string keys, as listed in DataValueType, are turned into
		/// text. Null and every other type give an empty string, which the MakePrimaryKey overloads
		/// then skip.
		/// </summary>
		public static string GetKeyDataValue(object key)
		{
			if (null == key)
			{
				return "";
			}
			Type data_type = key.GetType();
			if (null != data_type)
			{
				if ((DataValueType.TYPE_INT == data_type)
				|| (DataValueType.TYPE_UINT == data_type)
				|| (DataValueType.TYPE_LONG == data_type)
				|| (DataValueType.TYPE_ULONG == data_type)
				|| (DataValueType.TYPE_STRING == data_type))
				{
					return Convert.ToString(key);
				}
			}
			return "";
		}

		/// <summary>
		/// Posts the data under an ID built from the API number, for example 12 becomes
		/// "12_svr_api". The method refuses a non-positive number or null data and returns false
		/// without sending.
		/// </summary>
		public static bool TMCSendBySvrApi<T>(T res_data, int api_no)
			where T : class
		{
			if (api_no <= 0 || null == res_data)
			{
				return false;
			}

			MessagingCenter.Send<T>(res_data, Util.MakeMessageIDBySvrApi(api_no));
			return true;
		}

		/// <summary>
		/// Subscribes under the same "_svr_api" ID scheme that TMCSendBySvrApi posts to, so both
		/// sides must use the same API number and type T.
		/// </summary>
		public static bool TMCSubscribeBySvrApi<T>(object subscriber, int api_no, Action<T> call_back)
			where T : class
		{
			if (api_no <= 0 || null == subscriber)
			{
				return false;
			}
			MessagingCenter.Subscribe<T>(subscriber, Util.MakeMessageIDBySvrApi(api_no), call_back);
			return true;
		}

		/// <summary>
		/// Removes the subscriber's registration for this API number and type T.
		/// </summary>
		public static bool TMCUnsubscribeBySvrApi<T>(object subscriber, int api_no, Action<T> call_back)
			where T : class
		{
			if (api_no <= 0 || null == subscriber)
			{
				return false;
			}
			MessagingCenter.Unsubscribe<T>(subscriber, Util.MakeMessageIDBySvrApi(api_no));
			return true;
		}

		/// <summary>
		/// Non-generic version fixed to ResultResFromServer, registered under the same "_svr_api"
		/// message ID as the generic version.
		/// </summary>
		public static bool MCSubscribeBySvrApi(object subscriber, int api_no, Action<ResultResFromServer> call_back)
		{
			if (api_no <= 0 || null == subscriber)
			{
				return false;
			}
			MessagingCenter.Subscribe<ResultResFromServer>(subscriber, Util.MakeMessageIDBySvrApi(api_no), call_back);
			return true;
		}

		public static bool MCUnsubscribeBySvrApi(object subscriber, int api_no)
		{
			if (api_no <= 0 || null == subscriber)
			{
				return false;
			}
			MessagingCenter.Unsubscribe<ResultResFromServer>(subscriber, Util.MakeMessageIDBySvrApi(api_no));
			return true;
		}

		/// <summary>
		/// Command messages use the "_c_cmd" suffix, so a command number never collides with an API
		/// number of the same value. Non-positive IDs and null data return false.
		/// </summary>
		public static bool TMCSendByCMD<T>(T res_data, int class_cmd_id)
			where T : class
		{
			if (class_cmd_id <= 0 || null == res_data)
			{
				return false;
			}

			MessagingCenter.Send<object>(res_data, Util.MakeMessageIDByClassCMD(class_cmd_id));
			return true;
		}

		/// <summary>
		/// Registers for command messages using the "_c_cmd" ID scheme.
		/// </summary>
		public static bool TMCSubscribeByCMD<T>(object subscriber, int class_cmd_id, Action<T> call_back)
			where T : class
		{
			if (class_cmd_id <= 0 || null == subscriber)
			{
				return false;
			}
			MessagingCenter.Subscribe<T>(subscriber, Util.MakeMessageIDByClassCMD(class_cmd_id), call_back);
			return true;
		}

		/// <summary>
		/// Removes the subscriber's command registration for this command ID and type T.
		/// </summary>
		public static bool TMCUnsubscribeByCMD<T>(object subscriber, int class_cmd_id, Action<T> call_back)
			where T : class
		{
			if (class_cmd_id <= 0 || null == subscriber)
			{
				return false;
			}
			MessagingCenter.Unsubscribe<T>(subscriber, Util.MakeMessageIDByClassCMD(class_cmd_id));
			return true;
		}

		/// <summary>
		/// Plain messages use the bare number as the message ID, for example 7 becomes "7". This
		/// keeps them apart from both the "_svr_api" and "_c_cmd" schemes.
		/// </summary>
		public static bool TMCSend<T>(T res_data, int msg_id)
			where T : class
		{
			if (msg_id <= 0 || null == res_data)
			{
				return false;
			}

			MessagingCenter.Send<T>(res_data, msg_id.ToString());
			return true;
		}

		/// <summary>
		/// Registers for plain messages keyed only by the number.
		/// </summary>
		public static bool TMCSubscribe<T>(object subscriber, int msg_id, Action<T> call_back)
			where T : class
		{
			if (msg_id <= 0 || null == subscriber)
			{
				return false;
			}
			MessagingCenter.Subscribe<T>(subscriber, msg_id.ToString(), call_back);
			return true;
		}

		/// <summary>
		/// Removes the plain-message registration for this number and type T.
		/// </summary>
		public static bool TMCUnsubscribe<T>(object subscriber, int msg_id, Action<T> call_back)
			where T : class
		{
			if (msg_id <= 0 || null == subscriber)
			{
				return false;
			}
			MessagingCenter.Unsubscribe<T>(subscriber, msg_id.ToString());
			return true;
		}

		/// <summary>
		/// Joins the number and the tag with an underscore: (5, "svr_api") gives "5_svr_api". A
		/// null or empty tag still keeps the trailing underscore, giving "5_".
		/// </summary>
		public static string MakeMessageID(int value, string tag)
		{
			if (null == tag || "" == tag)
			{
				return value.ToString() + "_";
			}
			return value.ToString() + "_" + tag;
		}

		public static string MakeMessageIDBySvrApi(int value)
		{
			return Util.MakeMessageID(value, "svr_api");
		}

		public static string MakeMessageIDByClassCMD(int value)
		{
			return Util.MakeMessageID(value, "c_cmd");
		}

		/// <summary>
		/// Stores the step, the user and the game list in CommonInfo temp data before issuing the
		/// request, so the values are in place when it is sent. A null or empty list returns false
		/// and sends nothing.
		/// </summary>
		public static bool TryRequestGetGamesPredictedRating(int recommend_step, uint user_no, List<uint> list_game_no)
		{
			if (list_game_no.IsNullorEmpty())
			{
				return false;
			}

			CommonInfo.Get.SetTempData<int>("user_rmd_step_in_predicted_rating", recommend_step);
			CommonInfo.Get.SetTempData<uint>("user_no_in_predicted_rating", user_no);
			CommonInfo.Get.SetTempDataList<uint>("list_game_no_in_predicted_rating", list_game_no);
			ServerCommunicatorSys.Get.Request(ServerApiNo.GET_RAMEN_PREDICTED_RATING);
			return true;
		}

		/// <summary>
		/// Unknown platforms fall back to "google", while GetAppMarketPlatform returns none for the
		/// same case.
		/// </summary>
		public static string GetCurPlatformMarket()
		{
			var platform = Device.RuntimePlatform;
			switch (platform)
			{
				case Device.iOS: return "apple";
				case Device.Android: return "google";
			}
			return "google";
		}

		public static AppMarketPlatform GetAppMarketPlatform()
		{
			var platform = Device.RuntimePlatform;
			switch (platform)
			{
				case Device.iOS: return AppMarketPlatform.apple;
				case Device.Android: return AppMarketPlatform.google;
			}
			return AppMarketPlatform.none;
		}

		/// <summary>
		/// The ad ID getters return an ID only on Android, where Config.Get.Is_release chooses
		/// between the release and non-release IDs. iOS and any other platform get an empty string.
		/// </summary>
		public static string GetAppIdInAD()
		{
			var platform = Device.RuntimePlatform;
			switch (platform)
			{
				case Device.Android:
					{
						if (Config.Get.Is_release)
						{
							return "ca-app-pub-XXXXXXXXXXXXXXXX~APP_ID_PLACEHOLDER";
						}
						else
						{
							return "ca-app-pub-3940256099942544~3347511713";
						}
					}
				case Device.iOS: return "";
			}
			return "";
		}

		public static string GetBannerIdInAD()
		{
			var platform = Device.RuntimePlatform;
			switch (platform)
			{
				case Device.Android:
					{
						if (Config.Get.Is_release)
						{
							return "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_ID_PLACEHOLDER";
						}
						else
						{
							return "ca-app-pub-3940256099942544/6300978111";
						}
					}
				case Device.iOS: return "";
			}
			return "";
		}

		public static string GetInterstitialAdIdInAD()
		{
			var platform = Device.RuntimePlatform;
			switch (platform)
			{
				case Device.Android:
					{
						if (Config.Get.Is_release)
						{
							return "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_ID_PLACEHOLDER";
						}
						else
						{
							return "ca-app-pub-3940256099942544/1033173712";
						}
					}
				case Device.iOS: return "";
			}
			return "";
		}

		public static string GetRewardedAdIdInAD()
		{
			var platform = Device.RuntimePlatform;
			switch (platform)
			{
				case Device.Android:
					{
						if (Config.Get.Is_release)
						{
							return "ca-app-pub-XXXXXXXXXXXXXXXX/REWARDED_ID_PLACEHOLDER";
						}
						else
						{
							return "ca-app-pub-3940256099942544/5224354917";
						}
					}
				case Device.iOS: return "";
			}
			return "";
		}

		/// <summary>
		/// In a release build this returns an empty string on Android too. Only non-release Android
		/// builds get an ID.
		/// </summary>
		public static string GetNativeAdIdInAD()
		{
			var platform = Device.RuntimePlatform;
			switch (platform)
			{
				case Device.Android:
					{
						if (Config.Get.Is_release)
						{
							return "";
						}
						else
						{
							return "ca-app-pub-3940256099942544/2247696110";
						}
					}
				case Device.iOS: return "";
			}
			return "";
		}

		/// <summary>
		/// Apple yields an empty URL. Google and the none fallback both read the constant stored
		/// for Google, with "" as the default when it is missing.
		/// </summary>
		public static string GetAppDownloadURL()
		{
			var platform = GetAppMarketPlatform();
			switch (platform)
			{
				case AppMarketPlatform.google: return ClientDB.GetConstantData("APP_DOWN_LOAD_URL_IN_GOOGLE").ToText("");
				case AppMarketPlatform.apple: return "";
			}
			return ClientDB.GetConstantData("APP_DOWN_LOAD_URL_IN_GOOGLE").ToText("");
		}

		/// <summary>
		/// A culture stored in CommonLocalInfo takes priority; otherwise the thread's current
		/// culture is used.
		/// </summary>
		public static CultureInfo GetCurCultureInfo()
		{
			if (null != CommonLocalInfo.Get.Culture_info)
			{
				return CommonLocalInfo.Get.Culture_info;
			}
			else
			{
				return CultureInfo.CurrentCulture;
			}
		}

		public static bool IsJapanLanguage()
		{
			return CommonLocalInfo.Get.Language_in_settings == "jpn";
		}

		/// <summary>
		/// Never returns null. Invalid input or a missing record yields EmptyData.EMPTY_RECORD, and
		/// the key object is matched by its ToString text.
		/// </summary>
		public static Record GetUserDataRecord(uint user_no, string table_name, object obj_key)
		{
			if (!Util.CheckUserNo(user_no) || table_name.IsNullorEmpty() || null == obj_key)
			{
				return EmptyData.EMPTY_RECORD;
			}

			Record record = InfoSys.Get.GetUserData(user_no)[table_name, obj_key.ToString()];
			if (record.IsNullorEmpty())
			{
				return EmptyData.EMPTY_RECORD;
			}
			return record;
		}

		public static Record GetMyUserDataRecord(string table_name, object obj_key)
		{
			return Util.GetUserDataRecord(InfoSys.Get.My_user_no, table_name, obj_key);
		}

		/// <summary>
		/// Rows in tb_user are keyed by the user number itself, so the number is passed as both the
		/// owner and the key.
		/// </summary>
		public static Record GetTbUserDataRecord(uint user_no)
		{
			return Util.GetUserDataRecord(user_no, "tb_user", user_no);
		}

		public static Record GetMyTbUserDataRecord()
		{
			return Util.GetTbUserDataRecord(InfoSys.Get.My_user_no);
		}

		/// <summary>
		/// Follows the same validate-then-look-up pattern as GetUserDataRecord, adding a column
		/// name. Any failure yields EmptyData.EMPTY_BASE_DATA_VALUE.
		/// </summary>
		public static BaseDataValue GetUserDataValue(uint user_no, string table_name, object obj_key, string column_name)
		{

			if (!Util.CheckUserNo(user_no) || table_name.IsNullorEmpty() || null == obj_key || column_name.IsNullorEmpty())
			{
				return EmptyData.EMPTY_BASE_DATA_VALUE;
			}

			BaseDataValue out_value = InfoSys.Get.GetUserData(user_no)[table_name, obj_key.ToString(), column_name];
			if (out_value.IsNullorEmpty())
			{
				return EmptyData.EMPTY_BASE_DATA_VALUE;
			}
			return out_value;
		}

		public static BaseDataValue GetMyUserDataValue(string table_name, object obj_key, string column_name)
		{
			return Util.GetUserDataValue(InfoSys.Get.My_user_no, table_name, obj_key, column_name);
		}

		public static BaseDataValue GetTbUserDataValue(uint user_no, string column_name)
		{
			return Util.GetUserDataValue(user_no, "tb_user", user_no, column_name);
		}

		public static BaseDataValue GetMyTbUserDataValue(string column_name)
		{
			return Util.GetTbUserDataValue(InfoSys.Get.My_user_no, column_name);
		}

		public static BaseDataValue GetMyGameRating(uint game_no)
		{
			return Util.GetMyUserDataValue("tb_rating", game_no, "rating");
		}

		/// <summary>
		/// Checks the cached value in CommonInfo first. On a miss it sorts the similarity table by
		/// similarity in descending order, takes a record from it, and caches its similar_user_no
		/// so later calls skip the sort.
		/// </summary>
		public static BaseDataValue GetMyUserMostSimilarUserNo()
		{
			BaseDataValue data_value = CommonInfo.Get.GetData("most_similar_user_no");
			if (!data_value.IsNullorEmpty())
			{
				return data_value;
			}

			Table tb_user_similarity = InfoSys.Get.GetMyUserData().GetTable(UserDataKey.ID_TB_USER_SIMILARITY);
			tb_user_similarity.SortRecordDescendingOrder("similarity");
			Record record = tb_user_similarity.GetRecord("");
			data_value = record["similar_user_no"];
			var user_no = data_value.GetUint();
			CommonInfo.Get.SetData<uint>("most_similar_user_no", user_no);
			return data_value;
		}

		/// <summary>
		/// The source depends on recommend_step. At 1 or below there is no prediction. At 3 or
		/// above the user's own tb_predicted is used. At step 2 the prediction is read from the
		/// most similar user's tb_predicted, and an empty value is returned if no such user exists.
		/// </summary>
		public static BaseDataValue GetMyGamePredictedRating(uint game_no)
		{
			int recommend_step = Util.GetMyTbUserDataValue("recommend_step").GetInt();
			if (recommend_step <= 1)
			{
				return EmptyData.EMPTY_BASE_DATA_VALUE;
			}
			else if (3 <= recommend_step)
			{
				return Util.GetMyUserDataValue("tb_predicted", game_no, "predicted_rating");
			}

			uint most_similar_user_no = 0U;
			Util.GetMyUserMostSimilarUserNo().GetData<uint>(ref most_similar_user_no);
			if (most_similar_user_no <= 0)
			{
				return EmptyData.EMPTY_BASE_DATA_VALUE;
			}
			return Util.GetUserDataValue(most_similar_user_no, "tb_predicted", game_no, "predicted_rating");
		}

		/// <summary>
		/// Chooses a table by the same recommend_step rules as GetMyGamePredictedRating, returning
		/// EMPTY_TABLE where that method returns an empty value.
		/// </summary>
		public static Table GetMyGamePredictedTable()
		{
			int recommend_step = Util.GetMyTbUserDataValue("recommend_step").GetInt();
			if (recommend_step <= 1)
			{
				return EmptyData.EMPTY_TABLE;
			}
			else if (3 <= recommend_step)
			{
				return InfoSys.Get.GetMyUserData().GetTable("tb_predicted");
			}

			uint most_similar_user_no = 0U;
			Util.GetMyUserMostSimilarUserNo().GetData<uint>(ref most_similar_user_no);
			if (most_similar_user_no <= 0)
			{
				return EmptyData.EMPTY_TABLE;
			}
			return InfoSys.Get.GetUserData(most_similar_user_no).GetTable("tb_predicted");
		}

		/// <summary>
		/// A missing interest row counts as false.
		/// </summary>
		public static bool IsInterestGameInMyUserData(uint game_no)
		{
			BaseDataValue interest_data = Util.GetMyUserDataValue("tb_interest", game_no, "is_interest");
			if (interest_data.IsNullorEmpty())
			{
				return false;
			}
			return interest_data.GetBool();
		}

		/// <summary>
		/// A missing like row counts as false.
		/// </summary>
		public static bool IsLikeCommentInMyUserData(long comment_no)
		{
			BaseDataValue like_data_value = Util.GetMyUserDataValue("tb_comment_like", comment_no, "is_like");
			if (like_data_value.IsNullorEmpty())
			{
				return false;
			}
			return like_data_value.GetBool();
		}

		public static string GetTextRatingDistributionAnalysis(int average_rating, int standard_deviation)
		{
			// Finds the client-DB row whose average_rating and standard_deviation match both
			// values, then resolves that row's text_id into localized text. A miss at either step
			// gives an empty string.
			CDBRowData row_data = ClientDB.GetCDBRowData("analysis_rating_distribution", "average_rating", average_rating.ToString(), "standard_deviation", standard_deviation.ToString());
			if (row_data.IsNullorEmpty())
			{
				return "";
			}
			CDBData data = row_data.GetData("text_id");
			if (data.IsNullorEmpty())
			{
				return "";
			}
			return ClientDB.GetText(data.ToText(""));
		}

		public static string GetLocalizationNameInCDB(XElement x_element, bool is_lower = true)
		{
			if (x_element.IsNullorEmpty())
			{
				return "";
			}
			// The element name is "name_" followed by the ClientDB language ID. The element's
			// value is lowercased unless is_lower is false.
			string element_name = "name_" + Singleton<ClientDB>.Instance.Language_id;
			if (is_lower)
			{
				return x_element.Element(element_name).Value.ToLower();

			}
			else
			{
				return x_element.Element(element_name).Value;
			}
		}

		/// <summary>
		/// Tags a request with the page's Id as a string under "sender_guid_str".
		/// CheckSenderIdInDicReqProperty compares against that key when the response arrives.
		/// </summary>
		public static Dictionary<string, object> MakeSenderIdInDicReqProperty(Page view_page)
		{
			if (null == view_page)
			{
				return null;
			}

			Dictionary<string, object> dic_req_property = new Dictionary<string, object>();
			dic_req_property.Add("sender_guid_str", view_page.Id.ToString());
			return dic_req_property;
		}

		/// <summary>
		/// Returns true only when the response carries the same page Id string. This lets a page
		/// ignore server results that were triggered by other pages.
		/// </summary>
		public static bool CheckSenderIdInDicReqProperty(ResultResFromServer result, Page view_page)
		{
			if (null == result || null == view_page)
			{
				return false;
			}
			string sender_guid_str = result.GetPropertyValue("sender_guid_str") as string;
			if (null == sender_guid_str || sender_guid_str != view_page.Id.ToString())
			{
				return false;
			}
			return true;
		}

		public static string GetRamenIconResPath(CDBRowData row_data, bool is_add_prefix = true)
		{
			if (row_data.IsNullorEmpty())
			{
				return "resource://FenroTro.AppRes.image.icon.icon_ramen_default.png";
			}

			IconLinkType icon_link_type = (IconLinkType)row_data.GetData("icon_link_type").ToInt(0);
			switch (icon_link_type)
			{
				case IconLinkType.LOCAL:
					{
						uint company_no = row_data.GetData("company_no").ToUint(0);
						uint series = row_data.GetData("series").ToUint(0);
						IconResType icon_res_type = (IconResType)row_data.GetData("icon_res_type").ToUint(0);
						string ramen_no = row_data.GetID();
						if (!Util.CheckCompanyNo(company_no) || 0 == series || IconResType.NONE == icon_res_type || ramen_no.IsNullorEmpty())
						{
							return "resource://FenroTro.AppRes.image.icon.icon_ramen_default.png";
						}

						StringBuilder icon_path = new StringBuilder();
						if (is_add_prefix)
						{
							icon_path.Append("resource://");
						}
						icon_path.Append("FenroTro.AppRes.image.icon_ramen");
						icon_path.Append(".");
						icon_path.Append("com_");
						icon_path.Append(company_no);
						icon_path.Append(".");
						icon_path.Append("s_");
						icon_path.Append(series);
						icon_path.Append(".");
						icon_path.Append("icon_");
						icon_path.Append(ramen_no);
						switch (icon_res_type)
						{
							case IconResType.PNG:
								icon_path.Append(".png"); break;
							case IconResType.JPG:
								icon_path.Append(".jpg"); break;
						}
						return icon_path.ToString();
					}
				case IconLinkType.URL:
					{
						// URL icons return the row's icon text as it is. is_add_prefix has no
						// effect on this case.
						return row_data.GetData("icon").ToText("");
					}
			}
			return "resource://FenroTro.AppRes.image.icon.icon_ramen_default.png";
		}

		public static bool IsNewRamen(CDBRowData row_data)
		{
			if (row_data.IsNullorEmpty())
			{
				return false;
			}

			// NEW_SALE_PRODUCT marks a new ramen; a missing value counts as 0.
			return (int)RamenReleaseType.NEW_SALE_PRODUCT == row_data.GetData("release_type").ToInt(0);
		}

		public static bool CheckUserNo(uint value)
		{
			return (0 < value);
		}

		public static bool CheckRamenNo(uint value)
		{
			return (0 < value);
		}

		public static bool CheckCompanyNo(uint value)
		{
			return (0 < value);
		}

		public static bool CheckCommentNo(long value)
		{
			return (0 < value);
		}

		/// <summary>
		/// Inclusive on both ends of the LRConst rating range.
		/// </summary>
		public static bool CheckRamenRatingValue(int value)
		{
			if (LRConst.MIN_RAMEN_RATING_VALUE <= value && LRConst.MAX_RAMEN_RATING_VALUE >= value)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Accepts 1 through the maximum rating, inclusive, so zero and negatives fail regardless
		/// of the minimum rating constant.
		/// </summary>
		public static bool CheckRamenPredictedRatingValue(int value)
		{
			if (0 < value && LRConst.MAX_RAMEN_RATING_VALUE >= value)
			{
				return true;
			}
			return false;
		}

		public static bool CheckValidRamenPredictedRating(int value)
		{
			//추천 불가능한 값
			if (LRConst.NOT_RAMEN_PREDICTED_RATING == value)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Null input, a null target type or a non-IConvertible value yields the target type's
		/// default. A failed conversion is logged and yields the default too: ("12", int) gives 12,
		/// while ("abc", int) logs the error and gives 0.
		/// </summary>
		public static object ConvertData(object value, Type target_type)
		{
			try
			{
				if (null == value || null == target_type || !(value is IConvertible))
				{
					return GetDefaultValue(target_type);
				}
				return Convert.ChangeType(value, target_type);
			}
			catch (Exception ex)
			{
				LRLog.Format("Error Util.ConvertData() msg: {0} => 'value: {1}', 'value_type: {2}', 'target_type: {3}'",
							ex.Message, value, value.GetType(), target_type);
				return GetDefaultValue(target_type);
			}
		}

		/// <summary>
		/// Value types get a zeroed instance from Activator, such as 0 for int or false for bool.
		/// Reference types and null give null.
		/// </summary>
		public static object GetDefaultValue(Type data_type)
		{
			if (null == data_type || !data_type.IsValueType)
			{
				return null;
			}
			return Activator.CreateInstance(data_type);
		}

		/// <summary>
		/// Multiplies the star value by 2. Convert.ToInt32 on a decimal rounds halves to even, so
		/// 2.25 stars becomes 4.5 and then 4.
		/// </summary>
		public static int ConvertStarRatingToRating(object obj_star_rating)
		{
			//별점:평점 1:2
			return Convert.ToInt32(Convert.ToDecimal(obj_star_rating) * Convert.ToDecimal(2));
		}

		/// <summary>
		/// Halves the rating, for example 7 becomes 3.5 stars.
		/// </summary>
		public static decimal ConvertRatingToStarRating(object obj_rating)
		{
			//별점:평점 1:2
			return Convert.ToDecimal(obj_rating) * Convert.ToDecimal(0.5f);
		}

		/// <summary>
		/// The star-sign formatters below all halve the rating first and then pass it to a
		/// different localized format ID.
		/// </summary>
		public static string ConvertInStarRating(object obj_rating)
		{
			decimal star = ConvertRatingToStarRating(obj_rating);
			return ClientDB.GetTextFormat("TXT_ID_F_RATING_SIGN", star);
		}

		public static string ConvertStarSignInStarRating(object obj_rating)
		{
			decimal star = ConvertRatingToStarRating(obj_rating);
			return ClientDB.GetTextFormat("TXT_ID_F_STAR_SIGN_RATING", star);
		}

		public static string ConvertRatedStarSignInStarRating(object obj_rating)
		{
			decimal star = ConvertRatingToStarRating(obj_rating);
			return ClientDB.GetTextFormat("TXT_ID_F_RATED_STAR_SIGN_RATING", star);
		}

		public static string ConvertPredictedStarSignInStarRating(object obj_rating)
		{
			decimal star = ConvertRatingToStarRating(obj_rating);
			return ClientDB.GetTextFormat("TXT_ID_F_PREDICTED_STAR_SIGN_RATING", star);
		}

		public static string ConvertAverageStarSignInStarRating(object obj_rating)
		{
			decimal star = ConvertRatingToStarRating(obj_rating);
			return ClientDB.GetTextFormat("TXT_ID_F_AVERAGE_STAR_SIGN_RATING", star);
		}

		/// <summary>
		/// A positive value uses the age-limit text, zero uses the all-users text, and a negative
		/// value is returned as plain digits.
		/// </summary>
		public static string ConvertAvailableClass(int available_class)
		{
			if (0 < available_class)
			{
				return ClientDB.GetTextFormat("TXT_ID_F_YEARS_AND_OLDER", available_class);
			}
			else if (0 == available_class)
			{
				return ClientDB.GetText("TXT_ID_ALL_USERS");
			}

			return available_class.ToString();
		}

		/// <summary>
		/// A zero denominator returns 0 instead of throwing DivideByZeroException.
		/// </summary>
		public static decimal SafeDivision(decimal numerator, decimal denominator)
		{
			if (0m == denominator)
			{
				return 0m;
			}
			return numerator / denominator;
		}

		/// <summary>
		/// Example: a total of 35 over 5 ratings is 17.5 stars divided by 5, giving 3.5. A count of
		/// 0 gives 0 through SafeDivision.
		/// </summary>
		public static decimal CalculateAverageStarRating(uint rating_total, int rating_cnt)
		{
			return Util.SafeDivision(Util.ConvertRatingToStarRating(rating_total), rating_cnt);
		}

		/// <summary>
		/// Rounds down to a coarse value and adds "+" when something was cut off. Counts up to 10
		/// are shown exactly, 57 gives "50+", 250 gives "200+", 1234 gives "1200+" and 300 gives
		/// "300".
		/// </summary>
		public static string CalculateSimpleTotalRatingCount(int rating_count)
		{
			int divider = 10;
			if (rating_count <= divider)
			{
				return rating_count.ToString();
			}

			// The divisor goes from 100 to 10, and the first one that fits the count sets the
			// rounding. Any count above 10 is handled by the time the divisor is 10.
			for (int i = 100; divider <= i; i /= divider)
			{
				int divider_count = rating_count / i;
				if (0 < divider_count)
				{
					int remainder = rating_count % i;
					int calc_rate_cnt = (divider_count * i);
					if (0 >= remainder)
					{
						return calc_rate_cnt.ToString();
					}
					else
					{
						return calc_rate_cnt.ToString() + "+";
					}
				}
			}
			return rating_count.ToString();
		}

		/// <summary>
		/// Same rounding as CalculateSimpleTotalRatingCount, applied to comment counts.
		/// </summary>
		public static string CalculateSimpleTotalCommentCount(int comment_count)
		{
			int divider = 10;
			if (comment_count <= divider)
			{
				return comment_count.ToString();
			}

			for (int i = 100; divider <= i; i /= divider)
			{
				int divider_count = comment_count / i;
				if (0 < divider_count)
				{
					int remainder = comment_count % i;
					int calc_rate_cnt = (divider_count * i);
					if (0 >= remainder)
					{
						return calc_rate_cnt.ToString();
					}
					else
					{
						return calc_rate_cnt.ToString() + "+";
					}
				}
			}
			return comment_count.ToString();
		}

		/// <summary>
		/// Below 1000 the count is shown exactly. From 1000 to 9999 it is whole thousands in the
		/// thousand-unit text, for example 2500 gives the text for 2 plus "+". From 10000 up it is
		/// divided by 10^4 or 10^8 into the matching text ID.
		/// </summary>
		public static string CalculateSimpleTotalCount(long comment_count)
		{
			long thousand = 0;
			long remainder = 0;
			long min_thousand = 10000;
			if (comment_count < min_thousand)
			{
				//천 단위 환산 기준치
				long min_unit = 1000;
				if (comment_count < min_unit)
				{
					return comment_count.ToString();
				}

				thousand = comment_count / min_unit;
				remainder = comment_count % min_unit;
				if (0 == remainder)
				{
					return ClientDB.GetTextFormat("TXT_ID_F_THOUSAND_UNITS", thousand);
				}
				return ClientDB.GetTextFormat("TXT_ID_F_THOUSAND_UNITS", thousand) + "+";
			}

			int unit;
			// unit 1 divides by 10^4 and unit 2 by 10^8, and the first quotient below 10000 is
			// kept. Example: 123456 gives 12 with remainder 3456. If neither fits, unit ends at 3
			// and the raw count is returned.
			for (unit = 1; unit <= 2; ++unit)
			{
				int converted_unit = unit * 4;
				long tmp_thousand = (long)Math.Pow(10, converted_unit);
				thousand = comment_count / tmp_thousand;
				if (thousand < 10000)
				{
					remainder = comment_count % tmp_thousand;
					break;
				}
			}

			string txt_id;
			switch (unit)
			{
				case 1: txt_id = "TXT_ID_F_MILLION_UNITS"; break;
				case 2: txt_id = "TXT_ID_F_BILLION_UNITS"; break;
				default: return comment_count.ToString();
			}

			if (0 < remainder)
			{
				return ClientDB.GetTextFormat(txt_id, thousand) + "+";
			}

			return ClientDB.GetTextFormat(txt_id, thousand);
		}

		/// <summary>
		/// Blends the item's own average toward the overall average by vote weight. A non-positive
		/// vote count or minimum gives 0. Example: 10 votes, minimum 40, item 4.0, total 3.0 gives
		/// 0.2*4 + 0.8*3 = 3.2.
		/// </summary>
		public static float CalculateWeightedRating(int vote_count, float min_vote_count, float average_rating_item, float average_rating_total)
		{
			if (0 >= vote_count || 0 >= min_vote_count)
			{
				return 0f;
			}

			//할사지(최소 투표 수 + 현재 투표 수)
			float total_divider = vote_count + min_vote_count;

			//가중평점 = (현재 투표 수 / 최소 투표수+해당 투표 수  * 해당 평가의 평균 평점 + (최소 투표 수 / 최소 투표 수+해당 투표 수) * 전체 평가의 평균 평점
			return ((vote_count / total_divider) * average_rating_item) + ((min_vote_count / total_divider) * average_rating_total);
		}

		/// <summary>
		/// Comparison for List.Sort, ordering by higher average first, then higher total count,
		/// then higher most-rated value, then lower data type. Items equal on every key return 0.
		/// </summary>
		public static int SortRatingDistributionModel(RatingDistributionModel left, RatingDistributionModel right)
		{
			// A null on either side compares as equal.
			if (null == left || null == right)
			{
				return 0;
			}
			
			if (left.Average_rating != right.Average_rating)
			{
				if (left.Average_rating < right.Average_rating)
				{
					return 1;
				}
				return -1;
			}
			else
			{
				if (left.Total_rating_count != right.Total_rating_count)
				{
					if (left.Total_rating_count < right.Total_rating_count)
					{
						return 1;
					}
					return -1;
				}
				else
				{
					if (left.Most_rated != right.Most_rated)
					{
						if (left.Most_rated < right.Most_rated)
						{
							return 1;
						}
						return -1;
					}
					else
					{
						if (left.Data_type > right.Data_type)
						{
							return 1;
						}
						return left.Data_type < right.Data_type ? -1 : 0;
					}
				}
			}
		}

		/// <summary>
		/// Puts higher weighted ratings first. Ties return 0.
		/// </summary>
		public static int SortRatingDistributionModelByWeightedRating(RatingDistributionModel left, RatingDistributionModel right)
		{
			// A null on either side compares as equal.
			if (null == left || null == right)
			{
				return 0;
			}
			
			if (left.Weighted_rating < right.Weighted_rating)
			{
				return 1;
			}
			return left.Weighted_rating > right.Weighted_rating ? -1 : 0;
			
		}

		/// <summary>
		/// Encodes the UTF-8 bytes of the text, so "abc" becomes "YWJj". Null or empty input gives
		/// an empty string.
		/// </summary>
		public static string Base64Encode(string data)
		{
			if (data.IsNullorEmpty())
			{
				return "";
			}

			try
			{
				return Convert.ToBase64String(Encoding.UTF8.GetBytes(data));
			}
			catch (Exception)
			{
				return "";
			}
		}

		/// <summary>
		/// Input that is not valid Base64 ends in the catch block and returns an empty string
		/// instead of throwing.
		/// </summary>
		public static string Base64Decode(string data)
		{
			if (data.IsNullorEmpty())
			{
				return "";
			}

			try
			{
				var encoder = new System.Text.UTF8Encoding();
				Decoder decoder = encoder.GetDecoder();
				byte[] byte_data = Convert.FromBase64String(data);
				int char_cnt = decoder.GetCharCount(byte_data, 0, byte_data.Length);
				char[] decode_data_char = new char[char_cnt];
				decoder.GetChars(byte_data, 0, byte_data.Length, decode_data_char, 0);
				return new String(decode_data_char);
			}
			catch (Exception)
			{
				return "";
			}
		}

		/// <summary>
		/// Null input passes straight through as null. The returned CryptoStream reads from the
		/// source stream and decrypts with AES-256 in CBC mode with PKCS7 padding.
		/// </summary>
		public static CryptoStream ReadDecryptAESStream(Stream fs_crypt)
		{
			if (null == fs_crypt)
			{
				return null;
			}
			string key = ("YOUR_32_CHAR_AES_KEY_PLACEHOLDER").Substring(0, 32);
			byte[] header = new byte[32];
			// The first 32 bytes are consumed before decryption is set up, so the cipher text must
			// begin after a 32-byte header.
			fs_crypt.Read(header, 0, header.Length);

			RijndaelManaged r_managed = new RijndaelManaged();
			r_managed.KeySize = 256;
			r_managed.BlockSize = 128;
			r_managed.Key = Encoding.UTF8.GetBytes(key);
			r_managed.IV = new byte[16];
			r_managed.Padding = PaddingMode.PKCS7;
			r_managed.Mode = CipherMode.CBC;
			CryptoStream crypto_stream = new CryptoStream(fs_crypt, r_managed.CreateDecryptor(), CryptoStreamMode.Read);
			return crypto_stream;
		}

		/// <summary>
		/// Acts on a favorite command only when the data is valid and was sent by this page,
		/// checked through IsCMDSSender. It then adds or removes the ramen locally and returns the
		/// store's result.
		/// </summary>
		public static bool TrySaveRamenFavoriteData(RamenFavoriteData data, Page view_page)
		{
			if (null == data || null == view_page || !data.IsValid() || !data.IsCMDSSender(view_page))
			{
				return false;
			}

			if (data.Is_favorite)
			{
				return UserLocalData.Get.AddMyFavoritesRamen(data.Ramen_no);
			}
			return UserLocalData.Get.DelMyFavoritesRamen(data.Ramen_no);
		}

		/// <summary>
		/// The limit check applies only when adding, so removal is never blocked. If the set is
		/// already full, the method returns false and shows a popup only when is_show_error is set.
		/// Otherwise it posts a SET_FAVORITE_RAMEN command that carries the page, which
		/// TrySaveRamenFavoriteData later checks.
		/// </summary>
		public static bool TrySendByCMDSetFavoriteRamen(uint ramen_no, bool is_favorite, Page view_page, bool is_show_error = false)
		{
			if (is_favorite)
			{
				if (LRConst.MAX_COUNT_FAVORITES_RAMEN <= UserLocalData.Get.Hashset_favorites_ramen.Count)
				{
					if (is_show_error)
					{
						string txt_msg = ClientDB.GetTextFormat("TXT_ID_M_ADD_LIMIT_FAVORITES_RAMEN", LRConst.MAX_COUNT_FAVORITES_RAMEN);
						UISys.Get.ShowPopupMSGOneBtnAsync(txt_msg, null);
					}
					return false;
				}
			}
			Util.TMCSendByCMD(new RamenFavoriteData(ramen_no, is_favorite, view_page), ClassCmdID.SET_FAVORITE_RAMEN);
			return true;
		}

		public static void ShowPopupMessageInDev()
		{
			// Shows a one-button placeholder popup with the fixed text "Under Construction".
			UISys.Get.ShowPopupMSGOneBtnAsync("Under Construction", null);
		}
	}
}
