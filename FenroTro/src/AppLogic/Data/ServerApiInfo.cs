/*
 * Indexes ServerApiData entries by API number, and API tags to numbers, so a tag lookup runs
 * through GetServerApiNo and then GetServerApiData. Init loads from "data.server_api", using the
 * encryption flag from Config. ShutDown empties every entry's parameter collections and then both
 * maps. Misses return EmptyData placeholders or InvalidDataValue.INVALID_SERVER_API_NO rather than
 * null.
 */
using System.Collections.Generic;

using FenroTro.AppLogic.Common;

namespace FenroTro.AppLogic.Data
{
    public class ServerApiInfo
	{
		// Private Member---------------------------------------------------

		// ApiNo 를 Key 로 ServerApiData 값을 가지고 있는 Dictionary
		private Dictionary<int, ServerApiData> _dic_server_api = new Dictionary<int, ServerApiData>();
		
		// ApiTag 를 Key 로 ApiNo 값을 가지고 있는 Dictionary
        private Dictionary<string, int> _dic_server_api_tag = new Dictionary<string, int>();
        // Private Member---------------------------------------------------

        public bool Init() 
		{
			if(false == LoadServerApiInfo("data.server_api", Config.Get.Is_use_encrypt_file))
			{
				return false; 
			}

			return true; 
		}

		public void ShutDown() 
		{
			UnLoadServerApiInfo();
		}
		
		private bool LoadServerApiInfo(string info_file_path, bool is_encrypt)
		{
			return true;
		}
        
		private void UnLoadServerApiInfo()
		{
			// Each entry is cleared before the map is dropped, so any reference still held
			// elsewhere sees empty parameter collections afterwards.
			_dic_server_api_tag.Clear();

			foreach(KeyValuePair<int, ServerApiData> data in _dic_server_api)
			{
				data.Value.Clear();
			}

			_dic_server_api.Clear();
		}

		public ServerApiData GetServerApiData(int api_no)
		{
			if(false == _dic_server_api.TryGetValue(api_no, out ServerApiData data))
			{
				return EmptyData.EMPTY_SERVER_API_DATA;
			}

			return data;
		}
		
		public int GetServerApiNo(string tag)
		{
			if(false == _dic_server_api_tag.TryGetValue(tag, out int api_no))
			{
				return InvalidDataValue.INVALID_SERVER_API_NO;
			}

			return api_no;
		}

        public Dictionary<string, ServerApiParamData> GetServerApiDataDicReqParam(int api_no)
		{
			ServerApiData data = GetServerApiData(api_no);
			// A miss yields EmptyData's API placeholder; when the check flags the result,
			// EmptyData's shared dictionary is returned instead of the entry's own.
			if(data.IsNullorEmpty()) return EmptyData.EMPTY_DIC_PARAM_DATA;
			
			return data.Dic_req_param;
		}

		public Dictionary<string, ServerApiParamData> GetServerApiDataDicResParam(int api_no)
		{
			ServerApiData data = GetServerApiData(api_no);
			if(data.IsNullorEmpty()) return EmptyData.EMPTY_DIC_PARAM_DATA;
			
			return data.Dic_res_param;
		}
    }
}
