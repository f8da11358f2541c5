/*
 * Plain holders for search-screen rows: result rows reuse SimpleRamenModel unchanged, and word and
 * autocomplete entries each carry one string that defaults to empty. These two raise no change
 * notifications, so edits made after binding are not shown.
 */
using FenroTro.AppContents.Common;
using FenroTro.AppContents.Model;
using FenroTro.AppContents.ViewModel.Base;
using FenroTro.AppLogic;
using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Data;

namespace FenroTro.AppContents.ViewModel
{
    public class RamenModelInSearch : SimpleRamenModel
    {
        
    }

    public class SearchWordModel
    {
        private string _search_word = "";

        public string Search_word
        {
            get
            {
                return _search_word;
            }
            set { _search_word = value; }
        }
    }

    public class SearchAutoCompleteModel
    {
        private string _auto_complete_word = "";

        public string Auto_complete_word
        {
            get
            {
                return _auto_complete_word;
            }
            set { _auto_complete_word = value; }
        }

        /// <summary>
        /// Uses the row's localized name as the suggested word.
        /// </summary>
        public void SetData(CDBRowData row_data)
        {
            Auto_complete_word = row_data.GetLocalizationName();
        }
    }
}
