/*
 * Builds and drives an image popup for one ramen. PopupImageData reads the ramen row from the
 * client database and composes its icon path, title and a description of maker, calories and
 * weight. PopupImageViewModel receives that object as navigation data, resets its bindable fields
 * to defaults, then copies over only the non-empty values. Each button removes the popup and then
 * reports which button was pressed to the stored callback.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using FFImageLoading.Forms;

using Autofac;
using Xamarin.Forms;

using FenroTro.Localization;

using FenroTro.AppContents.Common;
using FenroTro.AppContents.ViewModel.Base;

using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Data;
using FenroTro.AppLogic.Systems;

namespace FenroTro.AppContents.ViewModel
{
	/// <summary>
	/// All values are set by a constructor and are read-only afterwards.
	/// </summary>
	public class PopupImageData
	{
		public uint Ramen_no { get; private set; } = 0;
		public string Title { get; private set; } = "";
		public string Image_url { get; private set; } = "";
		public string Desc { get; private set; } = "";
		public string Name_button1 { get; private set; } = "";
		public string Name_button2 { get; private set; } = "";

		public Action<int> Func_call_back { get; private set; } = null;

		public PopupMSGType Popup_type { get; private set; } = PopupMSGType.BUTTON_ONE;

		public PopupImageData(uint ramen_no, PopupMSGType popup_type, Action<int> func_call_back = null)
		{
			Ramen_no = ramen_no;
			Popup_type = popup_type;
			Func_call_back = func_call_back;

			SetData(ramen_no);
		}

		/// <summary>
		/// Uses the given title instead of the ramen's localized name and keeps the default
		/// BUTTON_ONE type.
		/// </summary>
		public PopupImageData(uint ramen_no, string title, Action<int> func_call_back = null)
		{
			Ramen_no = ramen_no;
			Title = title;
			Func_call_back = func_call_back;

			SetData(ramen_no, false);
		}

		/// <summary>
		/// A number that fails Util.CheckRamenNo, or has no row, gets the default icon with title
		/// and description left as they were; calorie and weight lines are added only when above
		/// zero, each on a new line after the maker line.
		/// </summary>
		private void SetData(uint ramen_no, bool is_set_title = true)
		{
			if (Util.CheckRamenNo(ramen_no) == false)
			{
				Image_url = "resource://FenroTro.AppRes.image.icon.icon_ramen_default.png";
				return;
			}

			CDBRowData rd_ramen = ClientDB.GetCDBRowData("ramen", ramen_no);

			if (rd_ramen.IsNullorEmpty())
			{
				Image_url = "resource://FenroTro.AppRes.image.icon.icon_ramen_default.png";
				return;
			}

			Image_url = Util.GetRamenIconResPath(rd_ramen);

			if (is_set_title == true)
				Title = rd_ramen.GetLocalizationName();

			StringBuilder sb = new StringBuilder();

			// Manufacturer -----------------------------------------------------------
			var company_name = ClientDB.GetTextFormat("TXT_ID_F_MANUFACTURER", rd_ramen.GetText("company_no", "company"));
			sb.Append(company_name);


			// Calorise ---------------------------------------------------------------
			int calorie = rd_ramen.GetData("calorie").ToInt(0);

			if (0 < calorie)
			{
				sb.Append("\n");
				sb.Append(ClientDB.GetTextFormat("TXT_ID_F_CALORIE", calorie));
			}


			// Weight -----------------------------------------------------------------
			var weight = rd_ramen.GetData("weight").ToFloat(0);

			if (0 < weight)
			{
				sb.Append("\n");

				// Whole weights use the integer format and others the decimal-point format, e.g.
				// 110.0 prints as 110 while 92.5 uses the decimal text.
				if (weight == (long)weight)
				{
					sb.Append(ClientDB.GetTextFormat("TXT_ID_F_WEIGHT", (long)weight));
				}
				else
				{
					sb.Append(ClientDB.GetTextFormat("TXT_ID_F_WEIGHT_DECIMAL_POINT", weight));
				}
			}

			Desc = sb.ToString();
		}
	}

	/// <summary>
	/// All bindable fields are reset in InitializeAsync, so a reused instance doesn't keep the
	/// previous popup's text or callback.
	/// </summary>
	public class PopupImageViewModel : BaseViewModel
	{
		//데이터
		private PopupImageData _popup_data;

		# region Property

		private	string _title;
		public	string Title
		{
			set { _title = value; OnPropertyChanged("Title"); }
			get	{ return _title; }
		}

		private	string _image_url;
		public	string Image_url
		{
			set	{ _image_url = value; OnPropertyChanged("Image_url"); }
			get	{ return _image_url; }
		}
		
		private	string _desc;
		public	string Desc
		{
			set	{ _desc = value; OnPropertyChanged("Desc"); }
			get	{ return _desc; }
		}

		private bool _is_visible_desc = false;
		public	bool Is_visible_desc
		{
			set	{ _is_visible_desc = value; OnPropertyChanged("Is_visible_desc"); }
			get { return _is_visible_desc; }
		}
		
		private	string _name_button1;
		public	string Name_button1
		{
			set { _name_button1 = value; OnPropertyChanged("Name_button1"); }
			get { return _name_button1; }
		}

		private string _name_button2;
		public string Name_button2
		{
			set { _name_button2 = value; OnPropertyChanged("Name_button2"); }
			get { return _name_button2; }
		}

		private Action<int> _func_call_back_by_button;

		private PopupMSGType _popup_type = PopupMSGType.BUTTON_ONE;

		private bool _is_visible_two_btn;
		public bool Is_visible_two_btn
		{
			set { _is_visible_two_btn = value; OnPropertyChanged("Is_visible_two_btn");}
			get { return _is_visible_two_btn; }
		}
		# endregion

		public PopupImageViewModel()
		{
		}

		#region [Virtual Method - BaseViewModel Life Cylcle]

		/// <summary>
		/// Init must run before SetPopupData, which only overwrites fields whose incoming value is
		/// non-empty; navigation data of any other type leaves the defaults.
		/// </summary>
		public override Task InitializeAsync(object navigation_data)
		{
			Init();

			if ((navigation_data as PopupImageData) != null)
				SetPopupData(navigation_data as PopupImageData);

			return base.InitializeAsync(navigation_data);
		}

		private void Init()
		{
			SetPopupType(PopupMSGType.BUTTON_ONE);
			_func_call_back_by_button = null;

			Title = "";
			Image_url = "";
			Desc = "";
			Is_visible_desc = false;

			Name_button1 = Res.TXT_ID_CONFIRM;
			Name_button2 = Res.TXT_ID_CANCEL;
		}

		public override Task<bool> OnViewAppearingAsync(VisualElement view, bool is_set_subscribe_mc)
		{
			base.OnViewAppearingAsync(view, true);

			return Task.FromResult(true);
		}

		public override Task<bool> OnViewDisappearingAsync(VisualElement view)
		{
			return base.OnViewDisappearingAsync(view);
		}
		#endregion

		#region [Command Method]
		public ICommand ConfirmCommand
		{
			get { return new AsyncCommand(() => this.ConfirmAsync()); }
		}

		public ICommand CancelCommand
		{
			get { return new AsyncCommand(() => this.CancelAsync()); }
		}
		#endregion

		private Task ConfirmAsync()
		{
			// The callback is invoked without waiting for the removal task, and that task is
			// returned for the caller to await.
			var retval = UISys.Get.RemovePopupAsync(this);
			_func_call_back_by_button?.Invoke((int)PopupUIButtonType.CONFIRM);

			return retval;
		}

		private Task CancelAsync()
		{
			var retval = UISys.Get.RemovePopupAsync(this);
			_func_call_back_by_button?.Invoke((int)PopupUIButtonType.CANCEL);

			return retval;
		}

		private void SetPopupData(PopupImageData popup_img_data)
		{
			SetPopupType(popup_img_data.Popup_type);
			_func_call_back_by_button = popup_img_data.Func_call_back;

			if (popup_img_data.Title.IsNullorEmpty() == false)
				Title = popup_img_data.Title;

			if (popup_img_data.Image_url.IsNullorEmpty() == false)
				Image_url = popup_img_data.Image_url;

			if (popup_img_data.Desc.IsNullorEmpty() == false)
				Desc = popup_img_data.Desc;

			// Visibility follows the final Desc, so a payload with no description keeps it hidden
			// after Init cleared it.
			Is_visible_desc = !String.IsNullOrEmpty(Desc);

			if (popup_img_data.Name_button1.IsNullorEmpty() == false)
				Name_button1 = popup_img_data.Name_button1;

			if (popup_img_data.Name_button2.IsNullorEmpty() == false)
				Name_button2 = popup_img_data.Name_button2;
		}

		private void SetPopupType(PopupMSGType popup_type)
		{
			// Only BUTTON_TWO shows the second button.
			Is_visible_two_btn = popup_type == PopupMSGType.BUTTON_TWO;
			_popup_type = popup_type;
		}
	}
}
