/*
 * Acts as the client-side data hub, reached through the AppLogicSystems singleton. Init sets up
 * the local DB and then each info object in a fixed order, and ShutDown releases per-user data,
 * then the info objects, then the DB. Outgoing requests are built from a server API definition
 * plus parameter metadata from MetaInfoSys, and each parameter value is read from common info or
 * from the local user's data. Incoming responses, as a typed model or as raw JSON, update per-user
 * UserData objects held in a dictionary keyed by user number, and then update common info.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Data;
using FenroTro.AppLogic.Model;
using Newtonsoft.Json.Linq;

namespace FenroTro.AppLogic.Systems
{
	public class InfoSys
	{
		public static InfoSys Get
		{
			get { return Singleton<AppLogicSystems>.Instance.Info_sys; }
		}

		public ServerApiInfo Server_api_info
		{
			get { return _server_api_info; }
		}

		public UserTableSchemaInfo User_table_schema_info
		{
			get { return _user_table_schema_info; }
		}

		public CommonInfo Common_info
		{
			get { return _common_info; }
		}

		/// <summary>
		/// Static, and its backing field is created when the type loads, so it exists before Init
		/// runs; Init only calls Init on it and does not replace it.
		/// </summary>
		public static CommonLocalInfo Common_local_info
		{
			get { return _common_local_info; }
		}

		public UserLocalData User_local_data
		{
			get { return _user_local_data; }
		}

		public ProhibitedWordData Prohibited_word_data
		{
			get { return _prohibited_word_data; }
		}

		public uint My_user_no { get; set; }

		/// <summary>
		/// Compares numeric enum values, so any logic step at or above RELEASE counts as release.
		/// </summary>
		public static bool CheckReleaseInLogicStep()
		{
			return (int)LogicStep.RELEASE <= Config.Get.Logic_step;
		}

		/// <summary>
		/// ClientDB is set up before any data object, and the method returns false at the first
		/// failing Init. Objects later in the chain are not created, which is why ShutDown
		/// null-checks each field.
		/// </summary>
		public bool Init()
		{
			My_user_no = LRConst.LOCAL_USER_NO;

			ClientDB.Init();
			// Data init
			_server_api_info = new ServerApiInfo();
			if (!_server_api_info.Init())
			{
				return false;
			}
			_user_table_schema_info = new UserTableSchemaInfo();
			if (!_user_table_schema_info.Init())
			{
				return false;
			}
			_common_info = new CommonInfo();
			if (!_common_info.Init())
			{
				return false;
			}
			if (!_common_local_info.Init())
			{
				return false;
			}
			_user_local_data = new UserLocalData();
			if (!_user_local_data.Init())
			{
				return false;
			}
			_prohibited_word_data = new ProhibitedWordData();
			if (!_prohibited_word_data.Init())
			{
				return false;
			}

			return true;
		}

		public void PostInit()
		{
			if (_user_local_data != null)
				_user_local_data.PostInit();
		}

		/// <summary>
		/// User data is shut down before the shared info objects, and ClientDB is shut down last,
		/// after every object that may still use it.
		/// </summary>
		public void ShutDown()
		{
			foreach (var kv in _dic_user_data)
			{
				if (kv.Value != null)
					kv.Value.ShutDown();
			}

			if (_user_local_data != null)
				_user_local_data.ShutDown();
			if (_common_local_info != null)
				_common_local_info.ShutDown();
			if (_common_info != null)
				_common_info.ShutDown();
			if (_user_table_schema_info != null)
				_user_table_schema_info.ShutDown();
			if (_server_api_info != null)
				_server_api_info.ShutDown();
			if (_prohibited_word_data != null)
				_prohibited_word_data.ShutDown();

			ClientDB.ShutDown();
		}

		#region User Data

		public UserData GetMyUserData()
		{
			return GetUserData(My_user_no);
		}

		/// <summary>
		/// The sync methods below depend on the sentinel: they call IsNullorEmpty on this result to
		/// decide whether to create a new UserData for an unseen user number.
		/// </summary>
		public UserData GetUserData(uint user_no)
		{
			UserData ret_data = null;
			if (!_dic_user_data.TryGetValue(user_no, out ret_data))
				return EmptyData.EMPTY_USER_DATA; // 비정상적인 경우는 EmptyData를 리턴하여 null 체크에서 걸리지 않게 처리

			return ret_data;
		}

		#endregion

		#region For Request Data To Server

		/// <summary>
		/// Sets only Tag, Url and Request_type, and builds Url from the API's path on the game
		/// server. It returns false without touching request_param when the API number is unknown.
		/// </summary>
		public bool GetRequestParamToServer(int server_api_no, RequestParamToServer request_param)
		{
			ServerApiData api_data = _server_api_info.GetServerApiData(server_api_no);
			if (api_data == null)
			{
				return false;
			}

			request_param.Tag = api_data.Tag;
			request_param.Url = Config.MakeGameServerURL(api_data.Url_after_ip);
			request_param.Request_type = api_data.Request_type;
			return true;
		}

		/// <summary>
		/// Fills request_param, then adds a value to Pr_req_model.data for each key in the API's
		/// Dic_req_param. Keys with no metadata are skipped. An empty SINGLE or LIST value, or any
		/// other data type, returns false, but values added before that point stay in the model.
		/// List_req_param is copied only when every parameter succeeds.
		/// </summary>
		public bool GetRequestDicParamDataByServerApiNo(int server_ap_id, RequestParamToServer request_param, RequestParamDataInfo req_param_data_info)
		{
			if (!GetRequestParamToServer(server_ap_id, request_param))
			{
				return false;
			}

			ServerApiData api_data = _server_api_info.GetServerApiData(server_ap_id);
			if (api_data == null)
			{
				return false;
			}

			// An API with no request-parameter metadata fails here even if it takes no parameters.
			Dictionary<string, ServerApiMetaData> dic_svr_api_meta_data_req = MetaInfoSys.Get.Server_api_meta_info.GetServerApiMetaDataDicReqParam(server_ap_id);
			if (dic_svr_api_meta_data_req.IsNullorEmpty())
			{
				return false;
			}

			foreach (var api_param_id in api_data.Dic_req_param)
			{
				var id = api_param_id.Key;
				ServerApiMetaData server_api_meta_data = null;
				if (dic_svr_api_meta_data_req.TryGetValue(id, out server_api_meta_data))
				{
					var data_type = server_api_meta_data.Data_type;

					switch (data_type)
					{
						case ServerApiParamDataType.SINGLE:
							{
								var api_meta_data = GetDataByServerApiMetaData(server_api_meta_data);
								if (api_meta_data.IsNullorEmpty())
								{
									return false;
								}

								// A SINGLE parameter stores its bare Data_value; a LIST parameter
								// stores a List<object> of each element's Data_value, in the
								// source order.
								req_param_data_info.Pr_req_model.data.Add(id, api_meta_data.Data_value);
							}
							break;

						case ServerApiParamDataType.LIST:
							{
								var list_meta_data = GetListDataByServerApiMetaData(server_api_meta_data);
								if (list_meta_data.IsNullorEmpty())
								{
									return false;
								}
								List<object> list_param_data = new List<object>();
								foreach (var meta_data in list_meta_data)
								{
									list_param_data.Add(meta_data.Data_value);
								}

								req_param_data_info.Pr_req_model.data.Add(id, list_param_data);
							}
							break;

						default:
							return false;
					}
				}
			}

			// NOTE : 서버 통신할 Request data param list 
			req_param_data_info.List_req_param = api_data.List_req_param;

			return true;
		}

		/// <summary>
		/// Handles SINGLE metadata only. COMMON and TEMP_COMMON are read from common info.
		/// USER_DATA reads the local user's data: sub_category_1 selects the section, then Key and
		/// sub_category_2 select the value. Any other category, or a missing sub category, returns
		/// the empty sentinel, which makes the caller fail.
		/// </summary>
		private BaseDataValue GetDataByServerApiMetaData(ServerApiMetaData server_api_meta_data)
		{
			if (server_api_meta_data.IsNullorEmpty() || ServerApiParamDataType.SINGLE != server_api_meta_data.Data_type)
			{
				return EmptyData.EMPTY_BASE_DATA_VALUE;
			}

			var category = server_api_meta_data.Category1;
			switch (category)
			{
				case ServerApiParamDataCategory.COMMON:
					{
						return _common_info.GetData(server_api_meta_data.Key, ServerApiParamDataCategory.COMMON);
					}

				case ServerApiParamDataCategory.TEMP_COMMON:
					{
						return _common_info.GetData(server_api_meta_data.Key, server_api_meta_data.Category1);
					}

				case ServerApiParamDataCategory.USER_DATA:
					{
						var user_data = GetMyUserData();
						if (user_data.IsNullorEmpty())
						{
							return EmptyData.EMPTY_BASE_DATA_VALUE;
						}

						var sub_category_1 = server_api_meta_data.GetParamDataSubCategory("sub_category_1");
						var sub_category_2 = server_api_meta_data.GetParamDataSubCategory("sub_category_2");
						if (sub_category_1.IsNullorEmpty() || sub_category_2.IsNullorEmpty())
						{
							return EmptyData.EMPTY_BASE_DATA_VALUE;
						}
						return user_data[sub_category_1][server_api_meta_data.Key, sub_category_2];
					}
			}

			return EmptyData.EMPTY_BASE_DATA_VALUE;
		}

		/// <summary>
		/// The LIST counterpart supports only COMMON and TEMP_COMMON. A USER_DATA list returns the
		/// empty list sentinel, so a request that needs one fails in
		/// GetRequestDicParamDataByServerApiNo.
		/// </summary>
		public List<BaseDataValue> GetListDataByServerApiMetaData(ServerApiMetaData server_api_meta_data)
		{
			if (server_api_meta_data.IsNullorEmpty() || ServerApiParamDataType.LIST != server_api_meta_data.Data_type)
			{
				return EmptyData.EMPTY_LIST_BASE_DATA_VALUE;
			}
			switch (server_api_meta_data.Category1)
			{
				case ServerApiParamDataCategory.COMMON:
					{
						return _common_info.GetDataList(server_api_meta_data.Key, ServerApiParamDataCategory.COMMON);
					}

				case ServerApiParamDataCategory.TEMP_COMMON:
					{
						return _common_info.GetDataList(server_api_meta_data.Key, server_api_meta_data.Category1);
					}
			}

			return EmptyData.EMPTY_LIST_BASE_DATA_VALUE;
		}

		/// <summary>
		/// Only TEMP_COMMON entries are deleted, matching each entry's SINGLE or LIST type; COMMON
		/// values are left in place. An API with no parameter metadata deletes nothing.
		/// </summary>
		public void DelRequestParamTempCommonData(int server_api_no)
		{
			// NOTE : 저장된 common temp param 데이터 삭제
			Dictionary<string, ServerApiMetaData> dic_svr_api_meta_data_req = MetaInfoSys.Get.Server_api_meta_info.GetServerApiMetaDataDicReqParam(server_api_no);
			if (dic_svr_api_meta_data_req.IsNullorEmpty())
			{
				return;
			}

			foreach (var meta_data in dic_svr_api_meta_data_req)
			{
				var server_api_meta_data = meta_data.Value;
				if (ServerApiParamDataCategory.TEMP_COMMON == server_api_meta_data.Category1)
				{
					var data_type = server_api_meta_data.Data_type;
					switch (data_type)
					{
						case ServerApiParamDataType.SINGLE:
							{
								_common_info.DelData(server_api_meta_data.Key, server_api_meta_data.Category1);
							}
							break;

						case ServerApiParamDataType.LIST:
							{
								_common_info.DelDataList(server_api_meta_data.Key, server_api_meta_data.Category1);
							}
							break;
					}
				}
			}
		}
		#endregion

		#region For Response Data From Server

		/// <summary>
		/// User data is synced before common data, and only the common sync receives server_api_no.
		/// </summary>
		public void SyncDataFromServer(int server_api_no, PRServerResponseModel pr_svr_res_model)
		{
			if (pr_svr_res_model == null)
			{
				return;
			}

			ProcessSyncUserData(pr_svr_res_model.sync_array_user_data);

			_common_info.SyncCommonInfoFromServer(server_api_no, pr_svr_res_model.sync_common_data);
		}

		/// <summary>
		/// Each element is cast to JObject by the foreach, so a non-object element throws
		/// InvalidCastException. An element with table_array updates one user, creating and
		/// initializing the UserData when that user is unknown and skipping the element if Init
		/// fails. An element with clear_user_data removes the user's entry instead; if that user is
		/// My_user_no, GetMyUserData then returns the empty sentinel. The method returns false only
		/// for an empty list, and SyncDataFromServer ignores the result.
		/// </summary>
		private bool ProcessSyncUserData(List<object> list_user_data)
		{
			if (list_user_data.IsNullorEmpty())
			{
				return false;
			}

			foreach(JObject user_data in list_user_data)
			{
				if (user_data.ContainsKey("table_array"))
				{
					SyncUserDataUpdateModel sync_model = user_data.ToObject<SyncUserDataUpdateModel>();
					if (sync_model != null)
					{
						uint user_no = sync_model.user_no;
						UserData owner_user_data = GetUserData(user_no);
						if (owner_user_data.IsNullorEmpty())
						{
							owner_user_data = new UserData(user_no);
							if (owner_user_data == null || false == owner_user_data.Init())
							{
								continue;
							}
							_dic_user_data.Add(user_no, owner_user_data); // NOTE : 유저리스트에 추가
						}

						owner_user_data.SyncUserDataUpdateFromServer(sync_model);
					}
				}
				else if (user_data.ContainsKey("clear_user_data"))
				{
					SyncUserDataClearModel clear_model = user_data.ToObject<SyncUserDataClearModel>();
					if (clear_model != null)
					{
						uint user_no = clear_model.user_no;
						_dic_user_data.Remove(user_no);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Each section is checked separately, so a response may carry user data, common data, both
		/// or neither.
		/// </summary>
		public void SyncDataFromServer(int server_api_no, JObject json)
		{
			if (null == json)
			{
				return;
			}

			if (json.ContainsKey("sync_array_user_data"))
			{
				ProcessSyncUserDataByJson(json);
			}

			if (json.ContainsKey("sync_common_data"))
			{
				_common_info.SyncCommonInfoByJsonFromServer(server_api_no, json);
			}
		}

		/// <summary>
		/// Reads user_no straight from the JSON and accepts only an integer token. Elements missing
		/// user_no or table_array are ignored, and this path has no clear-user handling.
		/// </summary>
		private void ProcessSyncUserDataByJson(JObject json)
		{
			JArray sync_array_user_data = json["sync_array_user_data"] as JArray;
			if (null == sync_array_user_data || sync_array_user_data.Count <= 0)
			{
				return;
			}

			foreach (JObject user_data in sync_array_user_data.Children())
			{
				if (user_data.ContainsKey("user_no") && user_data.ContainsKey("table_array"))
				{
					JToken user_no = user_data["user_no"];
					if (false == user_no.IsNullorEmpty() && JTokenType.Integer == user_no.Type)
					{
						uint add_user_no = user_no.ToObject<uint>();
						UserData owner_user_data = GetUserData(add_user_no);
						if (owner_user_data.IsNullorEmpty())
						{
							owner_user_data = new UserData(add_user_no);
							if (owner_user_data == null || false == owner_user_data.Init())
							{
								continue;
							}
							_dic_user_data.Add(add_user_no, owner_user_data); // NOTE : 유저리스트에 추가
						}

						// If table_array is not a JSON array, the as-cast yields null, and that
						// null is passed to the user's sync.
						JArray list_user_data = user_data["table_array"] as JArray;
						owner_user_data.SyncUserDataByJsonFromServer(list_user_data);
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Keyed by user number, including the local user under My_user_no. Entries are added only
		/// by the sync methods and removed only by clear_user_data messages.
		/// </summary>
		private Dictionary<uint, UserData> _dic_user_data = new Dictionary<uint, UserData>();

		#region data

		private ServerApiInfo _server_api_info;
        private UserTableSchemaInfo _user_table_schema_info;
        private CommonInfo _common_info;
        private static CommonLocalInfo _common_local_info = new CommonLocalInfo();
        private UserLocalData _user_local_data;
		private ProhibitedWordData _prohibited_word_data;
		#endregion
    }
}
