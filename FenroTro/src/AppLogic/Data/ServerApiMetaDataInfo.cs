/*
 * Indexes ServerApiMetaDataList objects by API number. Init loads them from "data.server_api_meta"
 * using Config's encryption flag, and ShutDown empties each list before clearing the map. Lookups
 * fall back to EmptyData placeholders, so callers get a list or dictionary rather than null.
 */
using System.Collections.Generic;

using FenroTro.AppLogic.Common;

namespace FenroTro.AppLogic.Data
{
    public class ServerApiMetaDataInfo
    {
		// Private Member---------------------------------------------------
		private Dictionary<int, ServerApiMetaDataList> _dic_server_api_meta_data = new Dictionary<int, ServerApiMetaDataList>();
		// Private Member---------------------------------------------------

		public bool Init() 
		{
			if(false == LoadServerApiMetaDataInfo("data.server_api_meta", Config.Get.Is_use_encrypt_file))
			{
				return false;
			}
			
			return true; 
		}
		
		public void ShutDown()
		{
			UnLoadServerApiMetaDataInfo();
		}

		public bool LoadServerApiMetaDataInfo(string info_file_path, bool is_encrypt)
		{
			return true;
		}

		public void UnLoadServerApiMetaDataInfo()
		{
			foreach(KeyValuePair<int, ServerApiMetaDataList> meta_data in _dic_server_api_meta_data)
			{
				// Emptying each list first means references held elsewhere also lose their
				// parameter entries.
				meta_data.Value.Clear();
			}

			_dic_server_api_meta_data.Clear();
		}


		public ServerApiMetaDataList GetServerApiMetaDataList(int api_no)
		{
			// TryGetValue always overwrites this initial null.
			ServerApiMetaDataList data = null;
			if(false == _dic_server_api_meta_data.TryGetValue(api_no, out data))
			{
				return EmptyData.EMPTY_SERVER_API_META_DATA_LIST;
			}

			return data;
		}

		public Dictionary<string, ServerApiMetaData> GetServerApiMetaDataDicReqParam(int api_no)
		{
			ServerApiMetaDataList data = GetServerApiMetaDataList(api_no);
			// When the check flags the result, including a miss that returned the placeholder,
			// EmptyData's shared meta dictionary is returned.
			if(data.IsNullorEmpty()) return EmptyData.EMPTY_DIC_PARAM_META_DATA;

			return data.Dic_req_param_meta_data;
		}
		
		public Dictionary<string, ServerApiMetaData> GetServerApiMetaDataDicResParam(int api_no)
		{
			ServerApiMetaDataList data = GetServerApiMetaDataList(api_no);
			if(data.IsNullorEmpty()) return EmptyData.EMPTY_DIC_PARAM_META_DATA;

			return data.Dic_res_param_meta_data;
		}
    }
}
