/*
 * Carries the title, description, button names, button type, callback and display time for a
 * message popup, all fixed at construction.
 */
using System;
using Autofac;
using Xamarin.Essentials;
using Xamarin.Forms;

using FenroTro.AppContents.Common;

using FenroTro.AppLogic.Data;
using FenroTro.AppLogic.Systems;
using FenroTro.Localization;

namespace FenroTro.AppContents.ViewModel
{
	public class PopupMSGData
	{
		public string Title { get; private set; } = "";
		public string Desc { get; private set; } = "";
		public string Name_button1 { get; private set; } = "";
		public string Name_button2 { get; private set; } = "";

		public Action<int> Func_call_back { get; private set; } = null;

		public PopupMSGType Popup_type { get; private set; } = PopupMSGType.BUTTON_ONE;

		public int View_time { get; private set; } = 0;


		public PopupMSGData(string desc, PopupMSGType popup_type, Action<int> func_call_back = null, int view_time = 0, string button1_name = "", string button2_name = "")
		{
			Desc = desc;
			Popup_type = popup_type;
			Func_call_back = func_call_back;
			View_time = view_time;

			Name_button1 = button1_name;
			Name_button2 = button2_name;
		}

		/// <summary>
		/// Leaves Popup_type at BUTTON_ONE, Func_call_back null, View_time 0 and Name_button2
		/// empty.
		/// </summary>
		public PopupMSGData(string title, string desc, string name_btn1)
		{
			Title = title;
			Desc = desc;
			Name_button1 = name_btn1;
		}
	}
}
