/*
 * Defines small message payloads. BaseDataModel attaches a sender dictionary, built from the
 * requesting page, that IsCMDSSender later checks against a given page. RamenFavoriteData adds a
 * ramen number and favorite flag on top of it. The remaining classes are immutable carriers of an
 * app state, an earned reward and a cooked ramen number, with no sender data.
 */
using System.Collections.Generic;
using FenroTro.AppLogic.Common;
using Xamarin.Forms;

namespace FenroTro.AppContents.Model
{
    // 명령전송 요청을 보낸 페이지에서
    // 요청후 결과를 다시 받는 곳이 여러군데 인경우
    // 정확한 결과를 받기 위하여 
    // 전송한 page의 id로 페이지를 구분하기 위한 기능
    public class BaseDataModel
    {
        public Dictionary<string, object> Dic_sender_property { get; private set; }

        public BaseDataModel(Page view_page)
        {
            Dic_sender_property = Util.MakeSenderIdInDicReqProperty(view_page);
        }

        /// <summary>
        /// Keeps the given dictionary object itself rather than a copy, so later changes to it are
        /// visible here.
        /// </summary>
        public BaseDataModel(Dictionary<string, object> dic_sender_pro)
        {
            Dic_sender_property = dic_sender_pro;
        }

        /// <summary>
        /// Matches only when the dictionary holds a string under sender_guid_str equal to the
        /// page's Id text. A null page, a null or empty dictionary, a missing key or a non-string
        /// value all give false.
        /// </summary>
        public bool IsCMDSSender(Page view_page)
        {
            if (view_page == null) { return false; }

            if (Dic_sender_property.IsNullorEmpty()) { return false; }

            if (!Dic_sender_property.TryGetValue("sender_guid_str", out object value)) { return false; }

            string view_id = value as string;
            if (view_id == null) { return false; }

            return view_page.Id.ToString() == view_id;
        }
    }

    public class RamenFavoriteData : BaseDataModel
    {
        public uint Ramen_no { get; private set; }
        public bool Is_favorite { get; private set; }

        public RamenFavoriteData(uint ramen_no, bool is_favorite, Page view_page)
            : base(view_page)
        {
            Ramen_no = ramen_no;
            Is_favorite = is_favorite;
        }

        /// <summary>
        /// Only positive ramen numbers pass; 0 fails.
        /// </summary>
        public bool IsValid()
        {
            return 0 < Ramen_no;
        }
    }

    public class LRAppStateData
    {
        public LRAppState LR_app_state { get; private set; }

        public LRAppStateData(LRAppState lr_app_state)
        {
            LR_app_state = lr_app_state;
        }
    }

    public class AdmobUserEarnedRewardData
    {
        public int Reward_amount { get; private set; }
        public string Reward_type { get; private set; }

        public AdmobUserEarnedRewardData(int amount, string type)
        {
            Reward_amount = amount;
            Reward_type = type;
        }
    }

    public class CompleteCookingRamenData
    {
        public uint Ramen_no { get; private set; }

        public CompleteCookingRamenData(uint ramen_no)
        {
            Ramen_no = ramen_no;
        }
    }
}
