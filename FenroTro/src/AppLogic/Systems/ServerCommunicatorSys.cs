/*
 * Turns numbered server API calls into queued HTTP requests, and turns their responses into local
 * data updates, error popups and result messages. Request looks up the request settings and
 * parameter data for an API number through InfoSys. MakeAndSendRequest puts that data in a JSON
 * body or in URL path segments, and SendRequestFromQueue hands one queued item to
 * ServerConnectorSys. Replies come back through HandleResponse, which maps the request tag to an
 * API number and decides success from the HTTP status, the parsed body and its error code. It then
 * either syncs data or shows an error. Init must run before any request, since it creates the
 * queue and the JSON settings.
 */
using FenroTro.AppData;
using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Data;
using FenroTro.AppLogic.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Http;
using System.Threading.Tasks;
using System.Net;


namespace FenroTro.AppLogic.Systems {
	/// <summary>
	/// Implements IServerConnectionHandler so that ServerConnectorSys.ResponseFromServer can pass
	/// it each response.
	/// </summary>
	public class ServerCommunicatorSys : IServerConnectionHandler {
		// -------------------- public method -----------------------
		// START
		public static ServerCommunicatorSys Get {
			// Resolves the shared instance held by AppLogicSystems through the singleton, not
			// through a static field of this class.
			get { return Singleton<AppLogicSystems>.Instance.Server_communicator_sys; }
		}


		/// <summary>
		/// Resets all request state, so a second call discards any requests still queued and the
		/// captured retry request.
		/// </summary>
		public bool Init() {
			_is_waiting_response = false;
			_queue_request_param = new Queue<RequestParamToServer>();

			_retry_request_param = null;

			// Request bodies leave out null members, so the server sees absent keys instead of
			// null values.
			_json_serialize_setting = new JsonSerializerSettings() {
				NullValueHandling = NullValueHandling.Ignore
			};

			// Dates read from responses are converted to local time, and null JSON values leave
			// the model's defaults in place.
			_json_deserialize_setting = new JsonSerializerSettings() {
				NullValueHandling = NullValueHandling.Ignore,
				DateTimeZoneHandling = DateTimeZoneHandling.Local
			};

			return true;
		}

		public void ShutDown() { }


		// requesting without any param
		public void Request(int server_api_no, Dictionary<string, object> req_dic_property = null) {
			RequestParamToServer request_param = new RequestParamToServer();
			RequestParamDataInfo req_param_data_info = new RequestParamDataInfo();
			if (!InfoSys.Get.GetRequestDicParamDataByServerApiNo(server_api_no, request_param, req_param_data_info)) { return; }
			request_param.Dic_property = req_dic_property;
			AddRequestBasicParam(req_param_data_info);

			MakeAndSendRequest(request_param, req_param_data_info);
		}

		// requesting with dynamatic param data
		public void Request(int server_api_no, RequestParamDataInfo req_param_data_info, Dictionary<string, object> req_dic_property = null) {
			RequestParamToServer request_param = new RequestParamToServer();
			if (!InfoSys.Get.GetRequestParamToServer(server_api_no, request_param)) { return; }
			request_param.Dic_property = req_dic_property;
			AddRequestBasicParam(req_param_data_info);

			MakeAndSendRequest(request_param, req_param_data_info);
		}

		/// <summary>
		/// Places the parameter data by HTTP method. POST and PUT get an indented JSON body, GET
		/// and DELETE get URL path segments, and any other method is sent with neither. The request
		/// is then queued and a send is tried at once.
		/// </summary>
		private void MakeAndSendRequest(RequestParamToServer request_param, RequestParamDataInfo req_param_data_info) {
			if (HttpMethod.Post == request_param.Request_type || HttpMethod.Put == request_param.Request_type) {
				// An empty model leaves Request_data unset, and ServerConnectorSys then sends no
				// body.
				if (!req_param_data_info.Pr_req_model.IsEmpty()) {
					request_param.Request_data = JsonConvert.SerializeObject(req_param_data_info.Pr_req_model, Formatting.Indented, _json_serialize_setting);
				}
			}
			else if (HttpMethod.Get == request_param.Request_type || HttpMethod.Delete == request_param.Request_type) {
				string add_url_str = ConvertRequestDataIntoURL(req_param_data_info);
				if (!add_url_str.IsNullorEmpty()) {
					// The segments join the base URL with a single slash; for example, a URL
					// ending in "/item" plus the segment "5" becomes "/item/5".
					StringBuilder sb = new StringBuilder("/");
					sb.Append(add_url_str);
					request_param.Url += sb.ToString();
				}
			}

			// Enqueueing before sending keeps requests in call order. SendRequestFromQueue takes
			// the oldest item, which may not be this one.
			_queue_request_param.Enqueue(request_param);
			SendRequestFromQueue();
		}

		// Pr: primitive
		private void AddRequestBasicParam(RequestParamDataInfo req_param_data_info) {
		}

		/// <summary>
		/// Walks List_req_param in order and builds a path from the model's data dictionary. Each
		/// SINGLE entry with a non-null value becomes one segment, each LIST entry becomes its name
		/// followed by a query string, and entries missing from the dictionary are skipped. For
		/// example, SINGLE entries id=7 and name="a b" give "7/a+b", because WebUtility.UrlEncode
		/// turns a space into '+'.
		/// </summary>
		private string ConvertRequestDataIntoURL(RequestParamDataInfo req_param_data_info, bool is_encoding = true) {
			StringBuilder sb_url = new StringBuilder();
			foreach (var param_data in req_param_data_info.List_req_param) {
				switch (param_data.Data_type) {
				case ServerApiParamDataType.SINGLE:
					object temp_object;
					if (req_param_data_info.Pr_req_model.data.TryGetValue(param_data.Name, out temp_object) && temp_object != null) {
						// A slash is written only between parts, so the result never starts with
						// one; MakeAndSendRequest adds the leading slash.
						if (0 < sb_url.Length) { sb_url.Append("/"); }
						// encoding invalid or special character in a normal string
						if (is_encoding) {
							sb_url.Append(WebUtility.UrlEncode(temp_object.ToString()));
						}
						else {
							sb_url.Append(temp_object.ToString());
						}
					}
					break;
				case ServerApiParamDataType.LIST:
					object temp_value;
					if (req_param_data_info.Pr_req_model.data.TryGetValue(param_data.Name, out temp_value)) {
						// The value must be a List<object>. Null entries are dropped. For example,
						// name "ids" with [1, 2] gives "ids?params_obj=1&params_obj=2".
						List<object> list = temp_value as List<object>;
						if (0 < sb_url.Length) { sb_url.Append("/"); }
						sb_url.Append(param_data.Name);
						sb_url.Append("?");
						StringBuilder list_sb = new StringBuilder();
						// Every element uses the same key params_obj rather than the entry name,
						// so the name appears only as the segment before '?'. A list holding only
						// nulls leaves a bare trailing '?'.
						foreach (var v in list) {
							if (v != null) {
								if (0 < list_sb.Length) {
									list_sb.Append("&");
								}
								list_sb.Append("params_obj");
								list_sb.Append("=");
								// encoding invalid or special character in a normal string
								if (is_encoding) {
									list_sb.Append(WebUtility.UrlEncode(v.ToString()));
								}
								else {
									list_sb.Append(v.ToString());
								}
							}
						}
						sb_url.Append(list_sb.ToString());
					}
					break;
				}
			}

			return sb_url.ToString();
		}
		// END
		// -------------------- public method -----------------------	





		// -------------------- response action -----------------------	
		// START 

		public void HandleResponse(HttpResponseMessage http_res_msg, string serialized_data, Dictionary<string, object> dic_req_property) {
			// Runs for every response. The tag that ServerConnectorSys stored on the request is
			// the only link back to which API was called.
			if (http_res_msg == null) { return; }

			string tag = ServerConnectorSys.Get.GetHttpTag(http_res_msg);
			int server_api_no = InfoSys.Get.Server_api_info.GetServerApiNo(tag);
			// fail CheckServerApiName or set NextCallback
			if (InvalidDataValue.INVALID_SERVER_API_NO == server_api_no) { return; }
			// The waiting flag is cleared only for responses whose tag maps to a known API number.
			_is_waiting_response = false;

			// check fail http network error
			bool success;
			PRServerResponseModel pr_svr_res_model;
			// A failing HTTP status skips body parsing and keeps the locally built error model
			// from CheckFailNetworkError.
			success = CheckFailNetworkError(http_res_msg, out pr_svr_res_model);
			if (success) {
				try {
					// Parse errors are swallowed here and then handled below the same way as an
					// empty body, which deserializes to null.
					pr_svr_res_model = JsonConvert.DeserializeObject<PRServerResponseModel>(serialized_data, _json_deserialize_setting);
				}
				catch (Exception) {
					pr_svr_res_model = null;
				}
				// fail stream reading
				if (null == pr_svr_res_model) {
					success = false;
					// The local code used when the body is empty or cannot be parsed.
					pr_svr_res_model = new PRServerResponseModel(ErrorCode.SYSTEM_FAIL_DESERIALIZE_JSON, null);
				}
				else if (ErrorServerCode.NO_ERROR != pr_svr_res_model.error_code) {
					// A parsed body can still fail: any server error code other than NO_ERROR
					// marks the call unsuccessful. The model is kept so that its message can be
					// shown.
					success = false;
				}
			}

			// Processing runs first, so any follow-up request it makes is queued and sent before
			// this API's temp common data is deleted and the next queued item is sent.
			ProcessResponse(success, server_api_no, pr_svr_res_model, http_res_msg, dic_req_property);

			InfoSys.Get.DelRequestParamTempCommonData(server_api_no);
			SendRequestFromQueue();
		}

		/// <summary>
		/// Syncs the server payload into InfoSys only on full success; otherwise error_code comes
		/// from ProcessNormalError. Either way, the per-API handling and the result broadcast still
		/// run, with error_code left at ErrorCode.NO_ERROR on success.
		/// </summary>
		private void ProcessResponse(bool success, int server_api_no, PRServerResponseModel pr_svr_res_model, HttpResponseMessage http_res_msg, Dictionary<string, object> dic_req_property) {
			int error_code = ErrorCode.NO_ERROR;
			if (success && ErrorServerCode.NO_ERROR == pr_svr_res_model.error_code) {
				InfoSys.Get.SyncDataFromServer(server_api_no, pr_svr_res_model);
			}
			else {
				error_code = ProcessNormalError(server_api_no, pr_svr_res_model, http_res_msg, dic_req_property);
			}

			ProcessResponseByServerApiNo(success, server_api_no, error_code, dic_req_property);
		}

		/// <summary>
		/// Chooses how the error is shown, based on its code. A retryable API whose HTTP call
		/// failed with ERROR_FAIL_RESPONSE captures the request for resending and uses the
		/// two-button box. Codes from ErrorCode.BASE_CODE_SERVER up to, but not including, 50000
		/// show a one-button box without the server text. Any other code except NO_ERROR shows the
		/// server's error_message. The code is returned unchanged on every path.
		/// </summary>
		private int ProcessNormalError(int server_api_no, PRServerResponseModel pr_svr_res_model, HttpResponseMessage http_res_msg, Dictionary<string, object> dic_req_property) {
			int error_code = pr_svr_res_model.error_code;
			bool is_retry_request = false;
			ServerApiData server_api_data = InfoSys.Get.Server_api_info.GetServerApiData(server_api_no);
			if (EmptyData.EMPTY_SERVER_API_DATA != server_api_data) {
				is_retry_request = server_api_data.Is_retry_request;
			}

			if (is_retry_request && (null != http_res_msg) && (ErrorServerCode.ERROR_FAIL_RESPONSE == error_code)) {
				// The retry slot is allocated once and overwritten by each later retryable
				// failure, so it holds only the latest failed request.
				if (null == _retry_request_param) {
					_retry_request_param = new RequestParamToServer();
				}
				_retry_request_param.Tag = ServerConnectorSys.Get.GetHttpTag(http_res_msg);
				// Copies the URL as it was actually sent, so GET and DELETE path segments are
				// already included. The body is read back synchronously from the original request
				// content.
				_retry_request_param.Url = http_res_msg.RequestMessage.RequestUri.ToString();
				_retry_request_param.Request_type = http_res_msg.RequestMessage.Method;
				_retry_request_param.Request_data = http_res_msg.RequestMessage.Content?.ReadAsStringAsync().Result;
				_retry_request_param.Dic_property = dic_req_property;

				ShowErrorSysMSGBoxTwoBtn(error_code, server_api_no);
				return error_code;
			}
			else if (ErrorCode.BASE_CODE_SERVER <= error_code && error_code < 50000) {
				switch (error_code) {
				case ErrorServerCode.ERROR_FAIL_REQUIREMENT:
					break;
				case ErrorServerCode.ERROR_FAIL_RESPONSE:
					break;
				case ErrorServerCode.ERROR_FAIL_IN_SERVER:
					break;
				case ErrorServerCode.ERROR_INVALID_UPLOAD:
					break;
				}

				ShowErrorSysMSGBoxOneBtn(error_code, server_api_no);
				return error_code;
			}
			else if (ErrorServerCode.NO_ERROR != error_code) {
				ShowErrorSysMSGBoxOneBtn(error_code, server_api_no, pr_svr_res_model.error_message);
			}

			return error_code;
		}

		/// <summary>
		/// Builds the popup text: an extra localized line for the rating API, then the server
		/// message if there is one, followed by the error number and the API number passed as
		/// sub_data_code.
		/// </summary>
		private void ShowErrorSysMSGBoxOneBtn(int error_code, int sub_data_code = 0, string error_msg = "") {
			StringBuilder sb = new StringBuilder();
			if (ServerApiNo.SET_RAMEN_RATING == sub_data_code) {
				sb.Append(ClientDB.GetText("TXT_ID_M_ERROR_SET_RATING"));
			}

			if (error_msg.IsNullorEmpty()) {
				// For debugging 
				sb.AppendFormat("\n error server communication.\n (error: {0}, data_code: {1})", error_code, sub_data_code);
			}
			else {
				sb.AppendFormat("\n {0}\n (error: {1}, data_code: {2})", error_msg, error_code, sub_data_code);
			}

			UISys.Get.ShowPopupMSGOneBtnAsync(sb.ToString(), null);
		}

		private void ShowErrorSysMSGBoxTwoBtn(int error_code, int sub_data_code = 0) {

		}

		/// <summary>
		/// On LOGIN success, reads the user number and access token from CommonInfo and installs
		/// the token as a Bearer header on the shared HttpClient for later requests.
		/// </summary>
		private void ProcessResponseByServerApiNo(bool success, int server_api_no, int error_code, Dictionary<string, object> dic_req_property) {
			switch (server_api_no) {
			case ServerApiNo.LOGIN:
				if (success) {
					// save my_user_no
					uint my_user_no = 0;
					// If my_user_no is missing, the token is not installed either.
					if (CommonInfo.Get.GetDataValue<uint>("my_user_no", ref my_user_no, ServerApiParamDataCategory.COMMON)) {
						InfoSys.Get.My_user_no = my_user_no;

						string access_token = CommonInfo.Get.GetData("access_token", ServerApiParamDataCategory.COMMON).GetString();
						ServerConnectorSys.Get.SetAuthorization("Bearer", access_token);
					}
				}
				break;
			case ServerApiNo.SET_RAMEN_RATING:
				ProcessResServerApiSetRamenRating(success, server_api_no, error_code);
				break;
			case ServerApiNo.SET_USER_MOST_SIMILAR_USER:
				ProcessResServerApiSetUserMostSimilarUser(success, server_api_no, error_code);
				break;
			}

			// Every positive API number, successful or not, is broadcast as a ResultResFromServer
			// together with the original request properties, so callers can match replies to their
			// requests.
			if (0 < server_api_no) {
				Util.TMCSendBySvrApi<ResultResFromServer>(new ResultResFromServer(server_api_no, success, error_code, dic_req_property), server_api_no);
			}
		}

		/// <summary>
		/// After a successful rating, marks the recommendation and similarity tables dirty. It then
		/// asks the server for the most similar user, but only when the user is on the
		/// favorite-genre step and the rating count equals the threshold exactly. With a threshold
		/// of N, the N-th rating triggers the request and the rating after it does not.
		/// </summary>
		private void ProcessResServerApiSetRamenRating(bool success, int server_api_no, int error_code) {
			if (!success || ServerApiNo.SET_RAMEN_RATING != server_api_no) { return; }
			UserData my_data = InfoSys.Get.GetMyUserData();
			my_data.GetTable(UserDataKey.ID_TB_RMD).SetIsDirty(true);
			my_data.GetTable(UserDataKey.ID_TB_USER_SIMILARITY).SetIsDirty(true);

			Record my_user_record = my_data.GetRecord(UserDataKey.ID_TB_USER, InfoSys.Get.My_user_no.ToString());
			// No record for the current user means no recommendation check.
			if (my_user_record.IsNullorEmpty()) { return; }

			// Check recommendation condition
			int recommend_step = 0;
			my_user_record["recommend_step"].GetData(ref recommend_step);
			if (LRConst.USER_RMD_STEP_FAVORITE_GENRE != recommend_step) { return; }

			uint rating_cnt = 0;
			my_user_record["rating_cnt"].GetData(ref rating_cnt);
			if (LRConst.MIN_RAMEN_RATING_COUNT_TO_FIND_SIMILAR_USER != rating_cnt) { return; }

			RequestServerSetUserMostSimilarUser(recommend_step, rating_cnt);
		}

		/// <summary>
		/// The step and count go into temp common data before the call to the Request overload that
		/// takes only an API number, which loads its parameter data through InfoSys.
		/// </summary>
		private void RequestServerSetUserMostSimilarUser(int rmd_step, uint rating_cnt) {
			CommonInfo.Get.SetTempData("user_recommend_step", rmd_step);
			CommonInfo.Get.SetTempData("user_game_rating_count", rating_cnt);
			Request(ServerApiNo.SET_USER_MOST_SIMILAR_USER);
		}

		/// <summary>
		/// Shows the new-recommendation popup only when a valid similar user number exists and the
		/// user record reports the modifier "set_most_similar_user".
		/// </summary>
		private void ProcessResServerApiSetUserMostSimilarUser(bool success, int server_api_no, int error_code) {
			if (!success || ServerApiNo.SET_USER_MOST_SIMILAR_USER != server_api_no) { return; }
			BaseDataValue most_similar_user = Util.GetMyUserMostSimilarUserNo();
			if (most_similar_user.IsNullorEmpty() || 0 >= most_similar_user.GetUint()) {
				LRLog.Format("Invalid most similar user_no - ServerCommunicatorSsys.ProcessResServerApiSetUserMostSimilarUser() server_api_no: {0} ",	server_api_no);
				return; 
			}
			
			if (Util.GetMyTbUserDataRecord().IsTheSameModifier("set_most_similar_user")) {
				UISys.Get.ShowPopupMSGOneBtnAsync(ClientDB.GetText("TXT_ID_M_NEW_RECOMMEND_GAME"), null);
			}
		}
		// END
		// -------------------- response action -------------------------	




		// -------------------- to check fail http response msg -----------------------
		private bool CheckFailNetworkError(HttpResponseMessage http_res_msg, out PRServerResponseModel pr_svr_res_model) {
			// Returns true with a null model for any 2xx status. Otherwise it builds a local error
			// model: 408 Request Timeout maps to ERROR_FAIL_REQUIREMENT, and every other status
			// maps to ERROR_FAIL_RESPONSE, the code that ProcessNormalError can retry.
			if (http_res_msg.IsSuccessStatusCode) {
				pr_svr_res_model = null;
				return true;
			}

			pr_svr_res_model = new PRServerResponseModel();
			if (HttpStatusCode.RequestTimeout == http_res_msg.StatusCode) {
				// client fail network error
				pr_svr_res_model.SetErrorCode(ErrorServerCode.ERROR_FAIL_REQUIREMENT, null);
			}
			else {
				// server fail network error
				pr_svr_res_model.SetErrorCode(ErrorServerCode.ERROR_FAIL_RESPONSE, null);
			}
			return false;
		}
		// END
		// -------------------------------------------------------------------------------




		// -------------------- process home --------------------
		// START 

		private void SendRequestFromQueue() {
			// Sends at most one item per call: one after each enqueue and one after each handled
			// response. An item that is null or fails CheckData is dropped without sending, and
			// the next item waits for the next call.
			if (_queue_request_param.Count <= 0) { return; }
			_is_waiting_response = true;
			RequestParamToServer request_param = _queue_request_param.Dequeue();
			if (null == request_param) { return; }
			if (!request_param.CheckData()) { return; }

			ServerConnectorSys.Get.RequestToServer(request_param.Tag, request_param.Url, request_param.Request_data
												  , request_param.Request_type, request_param.Dic_property);
		}

		/// <summary>
		/// Logs in with an OAuth password grant: the client credentials go in a Basic Authorization
		/// header, and the e-mail and password go in the form body. Returns the HTTP status;
		/// timeouts and other send failures arrive as 408 and 500 from RequestLoginToServer.
		/// </summary>
		public async Task<HttpStatusCode> RequestLoginAsync(string e_mail, string password) {
			string a_url = Config.MakeGameServerURL("/oauth/token");
			string header_name = "Authorization";
			string header_value = "Basic ";

			List<KeyValuePair<string, string>> value_collection = new List<KeyValuePair<string, string>>();
			string front_str = "YOUR_CLIENT_ID";
			string back_str = "YOUR_CLIENT_SECRET";

			// Basic authentication sends the two strings joined by a colon, Base64-encoded from
			// their ISO-8859-1 bytes.
			string merged = Convert.ToBase64String(Encoding.GetEncoding("ISO-8859-1")
				.GetBytes(front_str + ":" + back_str));
			header_value += merged;

			//여기서 인증키값을 인코딩합니다. 그리고 아래의 Authorization-Basic 뒤에 공백을두고 위 인코딩값을 넣어줍니다.
			//예를 들어 "Basic base64결과값"
			value_collection.Add(new KeyValuePair<string, string>("grant_type", "password"));
			value_collection.Add(new KeyValuePair<string, string>("username", e_mail));
			value_collection.Add(new KeyValuePair<string, string>("password", password));

			HttpResponseMessage response = await ServerConnectorSys.Get.RequestLoginToServer(a_url, header_name, header_value, value_collection);
			if (HttpStatusCode.OK != response.StatusCode) { return response.StatusCode; }

			string responseAsJson = await response.Content.ReadAsStringAsync();

			return response.StatusCode;
		}

		/// <summary>
		/// Ignores empty tokens. Otherwise it stores the token in common data and installs it on
		/// the shared HttpClient under the scheme name "Authorization".
		/// </summary>
		private void SetAccessToken(string access_token) {
			if (access_token.IsNullorEmpty()) { return; }
			CommonInfo.Get.SetData<string>("access_token", access_token, ServerApiParamDataCategory.COMMON);
			ServerConnectorSys.Get.SetAuthorization("Authorization", access_token);
		}
		// END
		// ----------------------- process home -----------------------



		// ------------------- private variable -------------------
		private bool _is_waiting_response;
		/// <summary>
		/// Pending requests in call order; created by Init.
		/// </summary>
		private Queue<RequestParamToServer> _queue_request_param;

		/// <summary>
		/// The latest request captured by ProcessNormalError for a retry; null until the first
		/// retryable failure.
		/// </summary>
		private RequestParamToServer _retry_request_param;

		// comverting json setting
		private JsonSerializerSettings _json_serialize_setting;
		private JsonSerializerSettings _json_deserialize_setting;
	}// END - class ServerCommunicatorSys
}
