/*
 * Describes one server API entry and its parameters. ServerApiData holds the number, name, URL
 * part, HTTP method and retry flag, and builds a Tag from the number and name. The request type
 * starts as POST and changes only through SetRequestType. Callers fill the parameter collections
 * through the read-only properties. Lookups by parameter name return EmptyData's placeholder
 * instead of null.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Net.Http;

using FenroTro.AppLogic.Common;

namespace FenroTro.AppLogic.Data
{
	public class ServerApiParamData
	{  
		public string Name { get; set; } = "";
		public Type Data_value_type { get; set; } = DataValueType.TYPE_NONE; // value_type 과 같은 정보
        public ServerApiParamDataType Data_type { get; set; } = ServerApiParamDataType.SINGLE; // value_name 과 같은 정보
	};
    
    public class ServerApiData
    {
		public int No { get; }
		public string Name { get; }
		public string Url_after_ip { get; }
		
		private HttpMethod _request_type = null;
		public HttpMethod Request_type { get { return _request_type; } }
		public bool Is_retry_request { get; }
		
		public string Tag { get; }

		public Dictionary<string, ServerApiParamData> Dic_req_param { get; }
		public List<ServerApiParamData> List_req_param { get; }
		
		public Dictionary<string, ServerApiParamData> Dic_res_param { get; }

        public ServerApiData(int no, string name, string url, bool is_retry_req)
        {
			No = no;
			Name = name;
			Url_after_ip = url;

			_request_type = HttpMethod.Post; // Default

			Is_retry_request = is_retry_req;

			StringBuilder temp_str = new StringBuilder();
			// With no 7 and name "login", the Tag is "7_sath_login".
			temp_str.AppendFormat("{0}{1}{2}", no, ServerApiConst.SERVER_API_TAG_HEAD_CHAR, name);
			Tag = temp_str.ToString();

			Dic_req_param = new Dictionary<string, ServerApiParamData>();
			List_req_param = new List<ServerApiParamData>();
			Dic_res_param = new Dictionary<string, ServerApiParamData>();
        }

		/// <summary>
		/// This constructor leaves Name, Url_after_ip and Tag null.
		/// </summary>
		public ServerApiData()
		{
			No = 0;

			Is_retry_request = false;

			_request_type = HttpMethod.Post; // Default

			Dic_req_param = new Dictionary<string, ServerApiParamData>();
			List_req_param = new List<ServerApiParamData>();
			Dic_res_param = new Dictionary<string, ServerApiParamData>();
		}
		
		public void Clear()
		{
			Dic_req_param.Clear();
			List_req_param.Clear();
			Dic_res_param.Clear();
		}

		public void SetRequestType(string request_type)
		{
			switch(request_type)
			{
				case ServerApiConst.XML_ATT_VALUE_REQ_TYPE_POST			: { _request_type = HttpMethod.Post; break; }
				case ServerApiConst.XML_ATT_VALUE_REQ_TYPE_GET			: { _request_type = HttpMethod.Get; break; }
				case ServerApiConst.XML_ATT_VALUE_REQ_TYPE_PUT			: { _request_type = HttpMethod.Put; break; }
				case ServerApiConst.XML_ATT_VALUE_REQ_TYPE_DELETE		: { _request_type = HttpMethod.Delete; break; }
				// An unrecognised or differently-cased string keeps the current method, which is
				// POST unless set earlier.
				default														: break;
			}
		}

		public ServerApiParamData GetReqParamData(string paramName)
		{
			// A null paramName makes TryGetValue throw ArgumentNullException.
			if(false == Dic_req_param.TryGetValue(paramName, out ServerApiParamData data))
			{
				return EmptyData.EMPTY_SERVER_API_PARAM_DATA;
			}

			return data;
		}
		
		public ServerApiParamData GetResParamData(string paramName)
		{
			if(false == Dic_res_param.TryGetValue(paramName, out ServerApiParamData data))
			{
				return EmptyData.EMPTY_SERVER_API_PARAM_DATA;
			}

			return data;
		}
    }
}
