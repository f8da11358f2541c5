/*
 * Holds string constants for the server API list: the tag separator, plus the XML node names,
 * attribute names and request-type values that ServerApiData and its loaders match against.
 */
namespace FenroTro.AppLogic.Data
{
	public class ServerApiConst
	{
		// ServerApiTag 두가지 식별될 문자
		public const string SERVER_API_TAG = "_tag_";
		/// <summary>
		/// ServerApiData places this between the API number and name to build its Tag, e.g. 3 and
		/// "login" give "3_sath_login".
		/// </summary>
		public const string SERVER_API_TAG_HEAD_CHAR = "_sath_";

		public const string XML_NODE_NAME_SERVER_API_LIST = "server_api_list";
		public const string XML_NODE_NAME_SERVER_API = "api";
		public const string XML_NODE_NAME_REQ_PARAM_LIST = "req_param_list";
		public const string XML_NODE_NAME_RES_PARAM_LIST = "res_param_list";
		public const string XML_NODE_NAME_PARAM = "param";

		public const string XML_ATT_NAME_SERVER_API_NO = "no";
		public const string XML_ATT_NAME_SERVER_API_NAME = "name";
		public const string XML_ATT_NAME_SERVER_API_URL = "url";
		public const string XML_ATT_NAME_SERVER_API_REQUEST_TYPE = "request_type";
		public const string XML_ATT_NAME_SERVER_API_IS_RETRY_REQUEST = "is_retry_request";
		
		public const string XML_ATT_NAME_PARAM_NAME = "name";
		public const string XML_ATT_NAME_PARAM_VALUE_TYPE = "value_type";
		public const string XML_ATT_NAME_PARAM_DATA_TYPE = "data_type";

		/// <summary>
		/// SetRequestType compares against these with a case-sensitive switch, so "POST" would not
		/// match.
		/// </summary>
		public const string XML_ATT_VALUE_REQ_TYPE_POST = "post";
		public const string XML_ATT_VALUE_REQ_TYPE_GET = "get";
		public const string XML_ATT_VALUE_REQ_TYPE_PUT = "put";
		public const string XML_ATT_VALUE_REQ_TYPE_DELETE = "delete";
	}
}
