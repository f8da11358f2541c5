/*
 * A list-row model for one ramen, filled in one step from a database row by SetData. Only
 * Is_favorite raises PropertyChanged, so later changes to the other fields are not pushed to bound
 * views.
 */
using System.ComponentModel;
using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Data;

namespace FenroTro.AppContents.Model
{
    public class SimpleRamenModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The empty delegate lets the Is_favorite setter raise the event without a null check.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        public uint Ramen_no { get; set; }
        public string Icon_url { get; set; } = "";
        public string Ramen_name { get; set; } = "";
        public string Company_name { get; set; } = "";
        public bool Is_new { get; set; }

        private bool _is_favorite;
        public bool Is_favorite
        {
            get => _is_favorite;
            set
            {
                _is_favorite = value;
                PropertyChanged(this, new PropertyChangedEventArgs("Is_favorite"));
            }
        }

        public void SetData(CDBRowData row_data)
        {
            Ramen_no = row_data.GetNo();
            Icon_url = Util.GetRamenIconResPath(row_data, true);
            Ramen_name = row_data.GetLocalizationName();

            Company_name = row_data.GetText("company_no", "company");

            // The favorite state comes from the user's local data rather than from the row, and
            // setting it raises a change notification.
            Is_favorite = UserLocalData.Get.IsFavoritesRamen(Ramen_no);

            Is_new = Util.IsNewRamen(row_data);
        }
    }
}
