/*
 * Accepts a value only when it is a non-null string with at least one non-whitespace character;
 * any non-string T fails, because the as-string cast yields null.
 */
namespace FenroTro.AppContents.Validations
{
    public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
    {
        public string Validation_message { get; set; }

        public IsNotNullOrEmptyRule()
        {
            Validation_message = Localization.Res.TXT_ID_M_RULE_EMPTY;
        }

        public bool Check(T value)
        {
            if (null == value)
            {
                return false;
            }

            return !string.IsNullOrWhiteSpace(value as string);
        }
    }
}
