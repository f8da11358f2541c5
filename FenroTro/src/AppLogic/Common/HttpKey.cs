/*
 * String keys and values used in HTTP requests: form field names, the JSON content type and
 * authorization header parts.
 */
namespace FenroTro.AppLogic.Common
{
    public class HttpKey
    {
        public const string GRANT_TYPE = "grant_type";
        public const string USER_NAME = "username";
        public const string PASSWORD = "password";

        public const string APPLICATION_JSON = "application/json";

        public const string BEARER = "Bearer";
        public const string PARAMS_OBJ = "params_obj";
        public const string AUTHORIZATION = "Authorization";
        /// <summary>
        /// Unlike BEARER, BASIC includes a trailing space, so a credential can be appended
        /// directly.
        /// </summary>
        public const string BASIC = "Basic ";
    }
}
