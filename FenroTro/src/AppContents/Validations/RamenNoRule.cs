/*
 * Wraps Util.CheckRamenNo as an IValidationRule for uint ramen numbers and pairs it with the
 * localized invalid-number message.
 */
using FenroTro.AppLogic.Common;

namespace FenroTro.AppContents.Validations
{
    public class RamenNoRule : IValidationRule<uint>
    {
        public string Validation_message { get; set; }

        public RamenNoRule()
        {
            Validation_message = Localization.Res.TXT_ID_M_INVALID_RAMEN_NO;
        }

        public bool Check(uint value)
        {
            return Util.CheckRamenNo(value);
        }
    }
}
