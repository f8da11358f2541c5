/*
 * Carriers for server calls: InfoSys fills RequestParamToServer with tag, URL and HTTP method,
 * RequestParamDataInfo collects parameter values into its model, and ResultResFromServer reports
 * the API number, success flag, error code and an optional property bag.
 */
using System.Collections.Generic;
using System.Net.Http;
using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Data;
using FenroTro.AppLogic.Model;

namespace FenroTro.AppLogic.Systems
{
	public class RequestParamToServer
	{
		public string Tag { get; set; }
		public string Url { get; set; }
		public string Request_data { get; set; }
		public HttpMethod Request_type { get; set; }
		public Dictionary<string, object> Dic_property { get; set; }

		/// <summary>
		/// Request_data and Dic_property are not checked, so a request with no body or properties
		/// still passes.
		/// </summary>
		public bool CheckData()
		{
			if (UtilExtension.IsNullorEmpty(Tag)
				|| UtilExtension.IsNullorEmpty(Url)
				|| null == Request_type)
			{
				return false;
			}
			return true;
		}
	}

	public class RequestParamDataInfo
	{
		public List<ServerApiParamData> List_req_param { get; set; }
		public PRServerRequestModel Pr_req_model { get; set; }

		public RequestParamDataInfo()
		{
			List_req_param = new List<ServerApiParamData>();
			Pr_req_model = new PRServerRequestModel();
		}
	}

	public class ResultResFromServer
	{
		public int Server_api_no { get; set; }
		public bool Success { get; set; }
		public int Error_code { get; set; }

		public Dictionary<string, object> Dic_req_property { get; set; }

		public ResultResFromServer(int api_no, bool success = true, int err_code = 0, Dictionary<string, object> dic_req_property = null)
		{
			Server_api_no = api_no;
			Success = success;
			Error_code = err_code;
			Dic_req_property = dic_req_property;
		}

		/// <summary>
		/// Returns null for a missing bag, an empty key or an unknown key, so a null result cannot
		/// tell an absent key from a stored null.
		/// </summary>
		public object GetPropertyValue(string key)
		{
			if (Dic_req_property.IsNullorEmpty()
				|| key.IsNullorEmpty())
			{
				return null;
			}
			object value = null;
			if (!Dic_req_property.TryGetValue(key, out value))
			{
				return null;
			}
			return value;
		}
	}
}
