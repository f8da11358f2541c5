/*
 * Stores and reads values by key in the Xamarin.Forms Application.Current.Properties dictionary,
 * for use by subclasses. Every key is first rewritten by the virtual MakeKey, and a null or empty
 * result makes reads return null or the default, saves return false and deletes do nothing. The
 * base MakeKey returns an empty string, so a subclass has to override it before anything is
 * stored. Strings are Base64-encoded on save and decoded on read, while other values go in
 * unchanged. Saves and deletes persist through SavePropertiesAsync unless is_auto_save is false;
 * in that case SaveProperties must be called later to write the batch.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

using FenroTro.AppLogic.Common;

namespace FenroTro.AppLogic.Data
{
	public class LocalData
	{
		public LocalData()
		{
		}
        

		// PlayerPrefs 를 사용하기 위한 value 유효 검하기 함수.
	#region PlayerPrefs를 사쇼하기 위한 value 유효 검사 함수
		protected bool CheckData(object data)
		{
			// Accepts only bool, char, string, decimal and the built-in integer and floating-point
			// types; null and any other type, such as DateTime, give false.
			if(data is bool) return true;
			if(data is byte) return true;
			if(data is sbyte) return true;
			if(data is char) return true;
			if(data is string) return true;
			if(data is decimal) return true;
			if(data is double) return true;
			if(data is float) return true;
			if(data is int) return true;
			if(data is uint) return true;
			if(data is long) return true;
			if(data is ulong) return true;
			if(data is short) return true;
			if(data is ushort) return true;

			return false;
		}
	#endregion

	#region PlayerPrefs 값 저장 및 호출 - Object Type
		protected object GetObjData(string key)
		{
			string maked_key = MakeKey(key);
			if(maked_key.IsNullorEmpty()) return null;

			if(false == Application.Current.Properties.TryGetValue(maked_key, out object data_obj))
			{
				return null;
			}

			if(data_obj is string)
			{
				// Any stored string is Base64-decoded here, undoing the encoding that SaveObjData
				// and SaveData apply.
				data_obj = Util.Base64Decode((string)data_obj);
			}

			return data_obj;
		}

		protected bool SaveObjData(string key, object data, bool is_auto_save = true)
		{
			string maked_key = MakeKey(key);
			if(maked_key.IsNullorEmpty()) return false;

			if(data is string)
			{
				Application.Current.Properties[maked_key] = Util.Base64Encode((string)data);
			}
			else
			{
				Application.Current.Properties[maked_key] = data;
			}

			if(is_auto_save)
			{
				// The returned task is not awaited, so this method returns before the write
				// completes.
				Application.Current.SavePropertiesAsync();
			}

			return true;
		}
	#endregion

	#region PlayerPrefs 값 저장 및 호출 - Template Type
		protected T GetData<T>(string key, T default_data = default(T))
		{
			string maked_key = MakeKey(key);
			if(maked_key.IsNullorEmpty()) return default_data;

			if(false == Application.Current.Properties.TryGetValue(maked_key, out object data_obj))
			{
				return default_data;
			}

			if(data_obj is string)
			{
				data_obj = Util.Base64Decode((string)data_obj);
			}

			if(data_obj is T)
			{    
				return (T)data_obj;
			}

			// A value that isn't already T gets one conversion attempt. A stored long 5 read as
			// int becomes 5, while a string "abc" read as int throws, is logged and yields
			// default_data.
			try
			{
				return (T)Convert.ChangeType(data_obj, typeof(T));
			}
			catch(Exception e)
			{
				LRLog.Format("Error CommonLocalInfo.GetData() msg: {0} => 'key: {1}', 'obj_data_type: {2}' 'default_data_type: {3}'",
				e.Message, key, data_obj?.GetType(), typeof(T));
				return default_data;
			}
		}

		protected bool SaveData<T>(string key, T data, bool is_auto_save = true)
		{
			string maked_key = MakeKey(key);
			if(maked_key.IsNullorEmpty()) return false;

			// True only for a non-null string value; the cast through object is needed because a
			// generic T can't be cast straight to string.
			if(data as string != null)
			{
				Application.Current.Properties[maked_key] = Util.Base64Encode((string)(object)data);
			}
			else
			{
				Application.Current.Properties[maked_key] = data;
			}

			if(is_auto_save)
			{
				Application.Current.SavePropertiesAsync();
			}

			return true;
		}
	#endregion

	#region PlayerPrefs 값 삭제 함수
		protected void DelData(string key, bool is_auto_save = true)
		{
			string maked_key = MakeKey(key);
			if(maked_key.IsNullorEmpty()) return;

			// A missing key returns early, so no save is triggered.
			if(!Application.Current.Properties.ContainsKey(maked_key))
			{
				return;
			}

			Application.Current.Properties.Remove(maked_key);

			if(is_auto_save)
			{
				Application.Current.SavePropertiesAsync();
			}
		}
	#endregion

	#region PlayerPrefs 데이터 -> 파일에 저장하는 함수.
		public void SaveProperties()
		{
			Application.Current.SavePropertiesAsync();
		}
	#endregion

		/////////////////////////////////////////////////////////
		// 사용에 용이하도록 Key 값 작성을 Customization 한 함수
        protected virtual string MakeKey(string key) { return ""; } 
	}
}
