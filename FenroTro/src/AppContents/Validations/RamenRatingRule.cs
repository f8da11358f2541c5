/*
 * Wraps Util.CheckRamenRatingValue as an IValidationRule for int ratings and sets a localized
 * message for callers to show when the check fails.
 */
using FenroTro.AppLogic.Common;

namespace FenroTro.AppContents.Validations
{
    public class RamenRatingRule : IValidationRule<int>
    {
        public string Validation_message { get; set; }

        public RamenRatingRule()
        {
            Validation_message = Localization.Res.TXT_ID_M_INVALID_RAMEN_RATING;
        }

        public bool Check(int value)
        {
            return Util.CheckRamenRatingValue(value);
        }
    }
}
