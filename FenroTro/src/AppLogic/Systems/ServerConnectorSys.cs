/*
 * Sends the app's HTTP requests through a shared HttpClient and passes successful responses to
 * every registered IServerConnectionHandler. Each request carries a string tag in its Properties
 * under "_tag_", and GetHttpTag reads it back from the response so handlers can tell which call it
 * answers. Callers of RequestToServer cannot await the result, and SendRequestMessage drops
 * non-success statuses and exceptions after logging them. Login takes a separate path,
 * RequestLoginToServer, with its own HttpClient and a form-encoded body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Data;


namespace FenroTro.AppLogic.Systems {
	public class ServerConnectorSys {
		// ------------------- private variable & property -------------------
		private readonly JsonSerializerSettings _serializerSettings;
		private HttpClient _http_client;
		public static ServerConnectorSys Get { get { return Singleton<AppLogicSystems>.Instance.Server_connector_sys; } }
		/// <summary>
		/// Handlers in registration order. AddHandler keeps each one at most once, so each is
		/// notified once per response.
		/// </summary>
		private List<IServerConnectionHandler> _list_connection_handler = new List<IServerConnectionHandler>();

		// ------------------ public method -------------------
		public ServerConnectorSys() {
			_serializerSettings = new JsonSerializerSettings {
				ContractResolver = new CamelCasePropertyNamesContractResolver(),
				DateTimeZoneHandling = DateTimeZoneHandling.Local,
				NullValueHandling = NullValueHandling.Ignore,
			};
			_serializerSettings.Converters.Add(new StringEnumConverter());

		}
		public bool Init() { return true; }
		public void ShutDown() { _list_connection_handler.Clear(); }

		public void AddHandler(IServerConnectionHandler handler) {
			if (handler == null || _list_connection_handler.Contains(handler)) { return; }
			_list_connection_handler.Add(handler);
		}

		public void RemoveHandler(IServerConnectionHandler handler) {
			if (handler == null) { return; }
			_list_connection_handler.Remove(handler);
		}

		/// <summary>
		/// Sets the default Authorization header used by every later request on _http_client,
		/// replacing any earlier one. Returns false and changes nothing if the client is missing or
		/// either part is empty.
		/// </summary>
		public bool SetAuthorization(string key, string value) {
			if (_http_client == null || key.IsNullorEmpty() || value.IsNullorEmpty()) { return false; }
			_http_client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(key, value);
			return true;
		}

		/// <summary>
		/// Because this is async void, the caller cannot await it or observe failures, and the
		/// response reaches the app only through the handlers.
		/// </summary>
		public async void RequestToServer(string tag, string url, string data, HttpMethod req_type, Dictionary<string, object> dic_property) {
			if (tag.IsNullorEmpty() || url.IsNullorEmpty() || null == _http_client) { return; }

			HttpRequestMessage req_msg = new HttpRequestMessage(req_type, url);
			// Only POST and PUT carry a body, sent as UTF-8 JSON; for other methods any data is
			// ignored.
			if (HttpMethod.Post == req_type || HttpMethod.Put == req_type) {
				if (null != data) {
					req_msg.Content = new StringContent(data, Encoding.UTF8, "application/json");
				}
			}
			req_msg.Version = new Version(1, 1);

			// specify http tag
			req_msg.Properties.Add("_tag_", tag);

			await SendRequestMessage(req_msg, dic_property);
		}

		/// <summary>
		/// Same as the other overload, but rejects a parameter object that fails CheckData before
		/// the message is built.
		/// </summary>
		public async void RequestToServer(RequestParamToServer req_param) {
			if (null == req_param || null == _http_client) { return; }
			if (!req_param.CheckData()) { return; }

			HttpRequestMessage req_msg = new HttpRequestMessage(req_param.Request_type, req_param.Url);
			if (HttpMethod.Post == req_param.Request_type || HttpMethod.Put == req_param.Request_type) {
				if (null != req_param.Request_data) {
					req_msg.Content = new StringContent(req_param.Request_data, Encoding.UTF8, "application/json");
				}
			}
			req_msg.Version = new Version(1, 1);

			// specify http tag
			req_msg.Properties.Add("_tag_", req_param.Tag);

			await SendRequestMessage(req_msg, req_param.Dic_property);
		}
		// -------------------------------------------------------------------------





		// -------------------- private method ------------------------
		// START 

		private async Task SendRequestMessage(HttpRequestMessage http_req_msg, Dictionary<string, object> dic_req_property) {
			// Exceptions from sending, from CheckResponse and from the handlers themselves all end
			// in the catch below and are only logged, so a failed call produces no handler
			// callback.
			try {
				if (null == http_req_msg) { return; }

				HttpResponseMessage http_res_msg = await _http_client.SendAsync(http_req_msg);

				// Must run before the body is passed to handlers: it throws for any non-success
				// status, so handlers only ever see 2xx responses from this path.
				await CheckResponse(http_res_msg);
				// string
				string serialized_data = await http_res_msg.Content.ReadAsStringAsync();
				ResponseFromServer(http_res_msg, serialized_data, dic_req_property);
			}
			catch (Exception e) {
				// connection process
				LRLog.Format("Error SendRequestMessage() exception - {0}", e.Message);
			}
		}

		private async Task CheckResponse(HttpResponseMessage http_res_msg) {
			if (http_res_msg.IsSuccessStatusCode) {
				return;
			}

			LRLog.Format("Error http response msessage - tag: {0}, status code: {1}", GetHttpTag(http_res_msg), http_res_msg.StatusCode);

			string res_msg = await http_res_msg.Content.ReadAsStringAsync();
			// A 401 or 403 throws a plain Exception and any other status an HttpRequestException,
			// each with the response body as its message.
			if (HttpStatusCode.Forbidden == http_res_msg.StatusCode ||
				HttpStatusCode.Unauthorized == http_res_msg.StatusCode) {
				throw new Exception(res_msg);
			}
			else {
				throw new HttpRequestException(res_msg);
			}
		}

		#region parse response data
		public void ResponseFromServer(HttpResponseMessage http_res_msg, string serialized_data, Dictionary<string, object> dic_req_property) {
			if (null == http_res_msg) { return; }
			LRLog.Format("http status code: {0}, tag: {1}", http_res_msg.StatusCode, GetHttpTag(http_res_msg));

			// Handlers must not be added or removed from inside HandleResponse, since changing a
			// List while it is being enumerated throws.
			foreach (IServerConnectionHandler handler in _list_connection_handler) {
				if (null != handler) {
					handler.HandleResponse(http_res_msg, serialized_data, dic_req_property);
				}
			}
		}

		/// <summary>
		/// Returns "" when the message, its request or the tag is missing, and null if the stored
		/// tag is not a string.
		/// </summary>
		public string GetHttpTag(HttpResponseMessage http_res_msg) {
			if (null == http_res_msg || null == http_res_msg.RequestMessage) {
				return "";
			}

			Object value;
			if (http_res_msg.RequestMessage.Properties.TryGetValue("_tag_", out value)) {
				return value as string;
			}
			return ""; // no tag
		}

		#endregion parse response data

		#region Request Login To Server
		// USAGE: HttpResponseMessage response = await ServerConnectorSys.Get.RequestLoginToServer(a_url, header_name, header_value, value_collection);
		public async Task<HttpResponseMessage> RequestLoginToServer(string url, string header_name, string header_value, List<KeyValuePair<string, string>> value_collection) {
			// Starts as an empty 200 response, so a failed send returns it with only the status
			// code changed.
			HttpResponseMessage response = new HttpResponseMessage();
			try {
				HttpRequestMessage http_req_msg = new HttpRequestMessage(HttpMethod.Post, url);
				http_req_msg.Headers.Add(header_name, header_value);

				// A new client is made for each login, so the Authorization header set on the
				// shared client is not sent and only the header added above is used.
				HttpClient client = new HttpClient {
					// 16MB
					MaxResponseContentBufferSize = ConstHttp.HTTP_CLIENT_MAX_RES_CONTENT_BYTE_SIZE,
					Timeout = new TimeSpan(0, 0, ConstHttp.HTTP_CLIENT_TIME_OUT_SECOND)
				};

				http_req_msg.Content = new FormUrlEncodedContent(value_collection);

				response = await client.SendAsync(http_req_msg);
			}
			catch (OperationCanceledException) {
				// HttpClient reports its timeout as a TaskCanceledException, a kind of
				// OperationCanceledException, so timeouts become 408 and every other failure
				// becomes 500.
				response.StatusCode = HttpStatusCode.RequestTimeout;
			}catch (Exception) {
				response.StatusCode = HttpStatusCode.InternalServerError;
			}
			return response;
		}
		#endregion Request Login To Server

		// END
		// -------------------- private method ------------------------
	}// END - class ServerConnectorSys
}
