namespace FenroTro.AppLogic.Common
{
    /// <summary>
    /// Error code ranges: 0 is success, client codes start at 10000 and 20000, system codes at
    /// 30000 and server codes at 40000. A new code must stay inside its range.
    /// </summary>
    public class ErrorCode
    {
        //*********************************************
        //
        // 서버로 보내는 메시지 에러코드 체계
        // C#측에서는 Client.SysConfig에 정의된 에러코드만 보내도록 한다.
        //
        //*********************************************
        // 클라이언트 -> 서버 전송 메시지 에러코드.
        //*********************************************
        public const int SUCCESS                                = 0;
        public const int NO_ERROR                               = 0;
        public const int CLIENT_HAVE_NO_ERROR                   = 0;

        //*********************************
        // 기본 에러 코드.
        //*********************************
        public const int SUCCESS_FROM_SERVER                    = 0;

        public const int BASE_CODE_INIT_CLIENT                  = 10000;
        public const int BASE_CODE_RUN_CLIENT                   = 20000;
        public const int BASE_CODE_SYSTEM                       = 30000;   // (클라이언트 -> 서버 전송 / 서버 -> 클라이언트 전송) 시스템.
        public const int BASE_CODE_SERVER                       = 40000;   // (클라이언트 -> 서버 전송 / 서버 -> 클라이언트 전송) 서버.

        public const int SYSTEM_REQUEST_TIME_OUT                = 30001;   // 시스템 : 요청 시간 초과.
        public const int SYSTEM_REQUEST_FAILED                  = 30002;   // 시스템 : 요청 실패.
        public const int SYSTEM_JSON_PARSE_ERROR                = 30003;   // 시스템 : json 파싱 실패.

        public const int SYSTEM_NOT_EXIST_JSON_ERROR_CODE       = 30004;   // 시스템 : json error code 항목이 존재하지 않음.
        public const int SYSTEM_FAIL_DESERIALIZE_JSON           = 30005;   // 시스템 : json deserialzie 실패.

        /// <summary>
        /// Server-range code (40000 base), e.g. 40401 for a comment that was already deleted.
        /// </summary>
        public const int ALREADY_DELETED_COMMENT                = 40401;   // 이미 삭제된 게임 코맨트.
    }

    /// <summary>
    /// Error codes in a server reply (0 is success; failures are in the 40000 server range).
    /// </summary>
    public class ErrorServerCode
    {
        public const int NO_ERROR                               = 0;
        public const int ERROR_FAIL_REQUIREMENT                 = 40001;
        public const int ERROR_FAIL_RESPONSE                    = 40002;
        public const int ERROR_FAIL_IN_SERVER                   = 40003;
        public const int ERROR_INVALID_UPLOAD                   = 40004;
    }
}
