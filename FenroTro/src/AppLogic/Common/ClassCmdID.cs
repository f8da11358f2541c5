/*
 * Integer command identifiers: 0 means no command, the small numbers are response and notification
 * codes, and the 1000 block holds actions such as favorites, rewards and barcode results.
 */
namespace FenroTro.AppLogic.Common
{
    public class ClassCmdID
    {
        public const int NONE_CLASS_CMD = 0;

        public const int RES_ADD_FAVORITE_GENRE = 1;
        public const int NOTIFY_APP_STATE = 3;


        public const int SET_FAVORITE_RAMEN = 1001;

        public const int DEL_MY_ALL_FAVORITE_RAMEN = 1002;

        public const int RECEIVE_REWARD_IN_REWARDED_AD = 1003;

        public const int SHOW_COMPLETE_COOKING_POPUP = 1004;

        public const int RESULT_SCAN_BARCODE = 1005;


    }
}
