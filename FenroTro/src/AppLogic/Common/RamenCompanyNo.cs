/*
 * Numeric identifiers for ramen makers; 0 is BASE_NO_RAMEN_COMPANY and the makers are numbered
 * from 1.
 */
namespace FenroTro.AppLogic.Common
{
    public class RamenCompanyNo
    {
        public const uint BASE_NO_RAMEN_COMPANY = 0;

        public const uint NISSIN = 1;
        public const uint TOYO_SUISAN = 2;
        public const uint SANYO = 3;
        public const uint MYOJO = 4;
        public const uint ACE_COOK = 5;
    }
}
