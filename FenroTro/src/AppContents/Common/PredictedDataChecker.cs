/*
 * Collects game numbers whose predicted rating is missing or invalid, then sends them in one batch
 * through a request callback. SetData supplies the user number and callback first. Each
 * CheckAndAddReqPredictedRatingData call looks up a game in a predicted table and queues its
 * number if the rating fails validation, but only when the callback and user pass their checks and
 * the recommend step is at least 2. TryRequestGamePredictedRatingData removes duplicates and
 * invokes the callback with the step, the user to request for and the queued list, and by default
 * clears the queue. Init resets user, callback and queue.
 */
using FenroTro.AppData;
using System;
using System.Collections.Generic;
using System.Linq;
using FenroTro.AppLogic.Common;

namespace FenroTro.AppContents.Common
{
    public class PredictedDataChecker {

        /// <summary>
        /// Lowest recommend step at which games are queued or requested; at exactly this step the
        /// request is made for the most similar user instead of _user_no.
        /// </summary>
        private const int                                       RMD_STEP_REQ_PREDICTED_DATA = 2;

        public List<uint>                                       List_req_predicted_game_no { get; private set; } = new List<uint>();
        private uint                                            _user_no = 0;
        /// <summary>
        /// Callback that receives the recommend step, the user number to request for, and the
        /// deduplicated game numbers.
        /// </summary>
        private System.Action<int, uint, List<uint>>            _req_func = null;

        public PredictedDataChecker() {
            Init();
        }

        public void Init() {
            _user_no    = 0;
            _req_func   = null;
            ClearReqData();
        }

        public void ClearReqData() {
            List_req_predicted_game_no.Clear();
        }

        public void SetData(uint user_no, System.Action<int, uint, List<uint>> req_func)
        {
            _user_no    = user_no;
            _req_func   = req_func;
        }

        private bool CheckData()
        {
            if (null == _req_func || false == Util.CheckUserNo(_user_no)) {
                return false;
            }
            return true;
        }

        private bool CheckUserRMDStep()
        {
            var cur_step = Util.GetMyTbUserDataValue("recommend_step").GetInt();
            return (RMD_STEP_REQ_PREDICTED_DATA <= cur_step);
        }
        
        public bool CheckAndAddReqPredictedRatingData(Table table_predicted, uint game_no)
        {
            var key_game_no                 = Convert.ToString(game_no);
            bool is_valid_predicted_rating  = CheckValidPredictedRatingData(table_predicted, key_game_no);
            // A game with a valid rating is never queued. The return value still reports validity
            // when nothing is queued because the setup or step checks fail.
            if (false == is_valid_predicted_rating && true == CheckData() && true == CheckUserRMDStep()) {
                List_req_predicted_game_no.Add(game_no);
            }
            return is_valid_predicted_rating;
        }

        public bool CheckAndAddReqPredictedRatingData(Table table_predicted, BaseDataValue bdv_game_no)
        {
            return CheckAndAddReqPredictedRatingData(table_predicted, bdv_game_no.GetUint());
        }

        public bool CheckAndAddReqPredictedRatingData(uint game_no)
        {
            return CheckAndAddReqPredictedRatingData(Util.GetMyGamePredictedTable(), game_no);
        }

        public bool CheckValidPredictedRatingData(Table table_predicted, string key_game_no)
        {
            if(table_predicted.IsNullorEmpty()) {
                return false;
            }

            Record record = table_predicted[key_game_no];
            return CheckValidPredictedRatingData(record);
        }

        public bool CheckValidPredictedRatingData(Record                value)
        {
            if (value.IsNullorEmpty()) {
                return false;
            }
            return CheckValidPredictedRatingData(value["predicted_rating"]);
        }

        public bool CheckValidPredictedRatingData(BaseDataValue        value)
        {
            if (value.IsNullorEmpty()) {
                return false;
            }
            return Util.CheckValidRamenPredictedRating(value.GetInt());
        }

        public bool TryRequestGamePredictedRatingData(bool is_del_data_after_request = true) 
        {
            if (List_req_predicted_game_no.IsNullorEmpty() || false == CheckData()) {
                return false;
            }

            int cur_recommend_step = Util.GetMyTbUserDataValue("recommend_step").GetInt();
            if (RMD_STEP_REQ_PREDICTED_DATA > cur_recommend_step) {
                return false;
            }

            uint req_user_no = _user_no;
            // At step 2 the most similar user's number is read into req_user_no; above 2, _user_no
            // is used. If that number fails CheckUserNo, nothing is sent and the queue is kept.
            if (RMD_STEP_REQ_PREDICTED_DATA == cur_recommend_step) {
                Util.GetMyUserMostSimilarUserNo().GetData(ref req_user_no);
                if (false == Util.CheckUserNo(req_user_no)) {
                    return false;
                }
            } 

            // Duplicates appear when the same game is checked more than once; queued 5, 7, 5 is
            // sent as 5, 7. The callback gets this same list object.
            List_req_predicted_game_no =  List_req_predicted_game_no.Distinct().ToList();
            _req_func(cur_recommend_step, req_user_no, List_req_predicted_game_no);

            // ClearReqData empties the very list the callback was given, once the callback
            // returns. With false, the numbers stay queued and are sent again on the next call.
            if (is_del_data_after_request) {
                ClearReqData();
            }

            return true;
        }
    }
}
