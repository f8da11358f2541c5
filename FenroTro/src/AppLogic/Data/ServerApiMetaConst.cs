/*
 * Names the XML nodes and attributes of the API meta data file and sets limits on sub-category
 * counts.
 */
namespace FenroTro.AppLogic.Data
{
    public class ServerApiMetaConst
    {
		public const string XML_NODE_NAME_SERVER_API_META_DATA_LIST = "data_list";
		public const string XML_NODE_NAME_SERVER_API_META_DATA = "data";
		public const string XML_NODE_NAME_REQ_PARAM_LIST = "req_param_list";
		public const string XML_NODE_NAME_RES_PARAM_LIST = "res_param_list";
		public const string XML_NODE_NAME_MATCHING_DATA = "matching_data";

		public const string XML_ATT_NAME_SERVER_API_META_DATA_NO = "no";
		public const string XML_ATT_NAME_SERVER_API_META_DATA_NAME = "name";
		public const string XML_ATT_NAME_MATCHING_DATA_NAME = "param_name";
		public const string XML_ATT_NAME_MATCHING_DATA_CATEGORY1 = "category_1";
		public const string XML_ATT_NAME_MATCHING_DATA_KEY = "key";
		/// <summary>
		/// string.Format with 3 gives "sub_category_3"; the two constants below equal the formatted
		/// values for 1 and 2.
		/// </summary>
		public const string XML_ATT_NAME_FORMAT_MATCHING_DATA_SUB_CATEGORY = "sub_category_{0}";
		public const string XML_ATT_NAME_MATCHING_DATA_SUB_CATEGORY_1 = "sub_category_1";
		public const string XML_ATT_NAME_MATCHING_DATA_SUB_CATEGORY_2 = "sub_category_2";

		public const int MAX_SUB_CATEGORY_COUNT						 = 5;
		public const int MIN_SUB_CATEGORY_COUNT_IN_USER_DATA		 = 2;
    }
}
