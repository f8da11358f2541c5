/*
 * ServerApiMetaData describes how one API parameter maps to data. It holds a value type, a data
 * shape, a first category, a key and named sub-categories. ServerApiMetaDataList groups these per
 * API number into request and response dictionaries, and Clear empties both.
 */
using System;
using System.Collections.Generic;

using FenroTro.AppLogic.Common;

namespace FenroTro.AppLogic.Data
{
    public class ServerApiMetaData
    {
		public Type Data_value_type { get; } = DataValueType.TYPE_NONE;
		public ServerApiParamDataType Data_type { get; } = ServerApiParamDataType.SINGLE; // 단일형식, iList, iDictionary, ...
		public ServerApiParamDataCategory Category1 { get; }
		public string Key { get; }

		private Dictionary<string, string> _dic_sub_category = new Dictionary<string, string>();

        public ServerApiMetaData(Type value_type, ServerApiParamDataType data_type, ServerApiParamDataCategory category1, string key)
        {
			Data_value_type = value_type;
			Data_type = data_type;
			Category1 = category1;
			Key = key;
		}

		/// <summary>
		/// Leaves Key null and Category1 at its default value.
		/// </summary>
		public ServerApiMetaData()
		{

		}

		public void SetParamDataSubCategory(string key, string value)
		{
			// Add throws on a duplicate key, so each sub-category name can be set only once per
			// instance.
			_dic_sub_category.Add(key, value);
		}
		
		public string GetParamDataSubCategory(string key)
		{
			if(false == _dic_sub_category.TryGetValue(key, out string value))
			{
				// An unknown key gives an empty string, not null.
				return "";
			}

			return value;
		}
    }



    // 서버에 요청하는 API 의 Method 를 관리하는 ServerApiMetaData List 의 Class
	public class ServerApiMetaDataList
    {
		public int No { get; }
		public string Name { get; }

		public Dictionary<string, ServerApiMetaData> Dic_req_param_meta_data { get; }
		public Dictionary<string, ServerApiMetaData> Dic_res_param_meta_data { get; }

        public ServerApiMetaDataList(int no, string name)
        {
			No = no;
			Name = name;

			Dic_req_param_meta_data = new Dictionary<string, ServerApiMetaData>();
			Dic_res_param_meta_data = new Dictionary<string, ServerApiMetaData>();
        }

		/// <summary>
		/// Leaves Name null.
		/// </summary>
		public ServerApiMetaDataList()
		{
			No = 0;

			Dic_req_param_meta_data = new Dictionary<string, ServerApiMetaData>();
			Dic_res_param_meta_data = new Dictionary<string, ServerApiMetaData>();
		}

		public void Clear()
		{
			Dic_req_param_meta_data.Clear();
			Dic_res_param_meta_data.Clear();
		}
    }
}
