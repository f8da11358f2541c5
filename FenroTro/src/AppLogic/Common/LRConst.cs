namespace FenroTro.AppLogic.Common
{
    public class LRConst
    {
        /// <summary>
        /// Number of the local user, separate from INVALID_USER_NO (0).
        /// </summary>
        public const int LOCAL_USER_NO = 10000;
        public const int RAMEN_DATA_COUNT_PER_PAGE = 10;
		public const int MAX_COUNT_FAVORITES_RAMEN = 30;
        public const int MAX_VIEW_COUNT_AUTO_COMPLETE_IN_SEARCH = 7;

        public const double SOUND_VOLUME_ALARM = 0.8;
        public const double VIBRATION_TIME_ALARM = 1.5;
        public const int RAMEN_DEFAULT_WATER_AMOUNT = 500;
        public const int CUP_RAMEN_DEFAULT_WATER_AMOUNT = 300;
        /// <summary>
        /// Seconds: 3 * 60 = 180.
        /// </summary>
        public const int CUP_RAMEN_DEFAULT_COOKING_TIME = 3 * 60;
        /// <summary>
        /// Seconds: 4 * 60 = 240.
        /// </summary>
        public const int RAMEN_DEFAULT_COOKING_TIME = 4 * 60;

        /// <summary>
        /// Seconds: 2 * 60 = 120, compared with the 5-second check interval below; the view time
        /// after it is in minutes.
        /// </summary>
        public const int MIN_AD_TIME_FOR_AD_REQUEST_POPUP = 2 * 60;            // 광고팝업 최소 2분 후 등장.
        public const double AD_REQUEST_POPUP_VIEW_CHECK_TIME = 5;              // 광고팝업 등장 체크 시간 5초 간격.
        public const int AD_REQUEST_POPUP_VIEW_TIME = 15;                      // 광고팝업 한번 등장하고 15분 후 다시 등장 가능.
        public const int AD_REQUEST_POPUP_COUNT_DURING_TIMER = 1;              // 광고팝업 15분 마다 1회만 등장.
        public const int VIEW_AD_COUNT_DURING_TIMER = 1;                       // 광고 시청은 15분 마다 1회만 가능.

        public const string LANGUAGE_ID_KOR = "kor";
        public const string LANGUAGE_ID_JPN = "jpn";
        public const string LANGUAGE_ID_ENG = "eng";

        public const string KOR_CULTURE_NAME = "ko-KR";
        public const string JPN_CULTURE_NAME = "ja-JP";
        public const string USA_CULTURE_NAME = "en-US";

        public const int MIN_GENRE_FAVORITE_VALUE = 1;
        public const int MAX_GENRE_FAVORITE_VALUE = 3;

        /// <summary>
        /// The rating range is 0 to 10, while stars go up to 5, so one star equals 2 rating points.
        /// </summary>
        public const int MIN_RAMEN_RATING_VALUE = 0;
        public const int MAX_RAMEN_RATING_VALUE = 10;

		public const int MAX_GAME_RATING_STAR = 5;                          // 게임 평가 별으이 최대값
		/// <summary>
		/// 101 lies outside the 0 to 10 rating range, so it cannot be confused with a real
		/// prediction.
		/// </summary>
		public const int NOT_RAMEN_PREDICTED_RATING = 101;                  // 아직 예측 평가 모르는 라면
		public const int MIN_FAVORITE_GENRE_COUNT = 1;                      // -- 선호 장르 설정에서 최소한으로 선택해야 하는 장르 개수(별 게임 추천 하기 위해서)
		/// <summary>
		/// Unsigned, so comparisons against signed counts need a cast.
		/// </summary>
		public const uint MIN_RMD_GAME_RATING_COUNT = 15;                    // -- 별 게임 수가 최소한 이수량보다 크면, 추천 스탭 2 -- 예측 평가 순으로 추천 가능함
        public const int NOT_REFRESH_DATA = 1;
        public const int REFRESH_DATA = 2;

        public const uint MIN_RAMEN_RATING_COUNT_TO_FIND_SIMILAR_USER = 15;
        public const int USER_RMD_STEP_FAVORITE_GENRE = 1;  // 게임 특징 기반
        public const int USER_RMD_STEP_PREDICTED_RATING = 2;  // 예측 평가 높은 순
        public const int USER_RMD_STEP_PERSONALIZE  = 3;   // 비슷한 취향

        //
        // 선호 장르.
        //
        public const double SETTING_VIBRATION_TIME_IN_FAVORITE_GENRE = 0.025;   // 진동시간(1회)_설정_선호장르.
        public const double DEL_VIBRATION_TIME_IN_FAVORITE_GENRE = 0.05;        // 진동시간(1회)_삭제_선호장르.

        // 평가 컨트롤.
        //
        public const double SETTING_VIBRATION_TIME_IN_RATING_CONTROL = 0.015;   // 진동시간(1회)_평가선택_확정_슬라이드 컨트롤.
        public const double MIN_RELEASE_TIME_IN_RATING_CONTROL = 1;             // 손가락을 떼는 최소 강제 대기 시간 (버튼을 확실하게 누르는 시간).

        // 코맨트 최대 글자수.
        //
        public const int MAX_GAME_COMMENT_LENGTH = 1000;

        // 코맨트 뷰에서  표시 최대 row .
        //
        public const int MAX_COMMENT_LINE_IN_CMD_DETAIL_VIEW = 150;

        public const int MAX_COMMENT_LINE_IN_CMD_LIST_VIEW =7;

        // 유저 이름 문자 길이.
        public const int MIN_USER_NAME_LENGTH = 2;                             // 유저 이름 최소 2 자 (한, 일, 영 단일문자)
        public const int MAX_USER_NAME_LENGTH = 16;                            // 유저 이름 최대 16 자 (한, 일, 영 단일문자)

        // 유저 일문 글자 길이.
        public const int MAX_USER_INTRODUCE_LENGTH = 50;                       // 유저 소개의 최대 50 자 (한, 일, 영 단일문자) 
    }
}
