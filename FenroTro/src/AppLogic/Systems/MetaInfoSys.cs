/*
 * Holds the server API metadata: Init creates and initializes ServerApiMetaDataInfo and returns
 * false if that fails. InfoSys reads request-parameter metadata from it through Get, so Init must
 * succeed first.
 */
using System.Timers;
using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Data;
using FenroTro.AppLogic.Model;
using Newtonsoft.Json.Linq;

namespace FenroTro.AppLogic.Systems
{
	public class MetaInfoSys
	{
		public static MetaInfoSys Get
		{
			get { return Singleton<AppLogicSystems>.Instance.Meta_info_sys; }
		}

		public ServerApiMetaDataInfo Server_api_meta_info
		{
			get { return _server_api_meta_info; }
		}

		public bool Init()
		{
			// Data init
			_server_api_meta_info = new ServerApiMetaDataInfo();
			if (!_server_api_meta_info.Init())
			{
				return false;
			}

			return true;
		}

		public void ShutDown()
		{
			if (_server_api_meta_info != null)
				_server_api_meta_info.ShutDown();
		}

		#region data
		private ServerApiMetaDataInfo _server_api_meta_info;
		#endregion
	}
}
