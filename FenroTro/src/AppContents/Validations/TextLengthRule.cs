/*
 * Checks that a string's length falls within an inclusive range and builds a localized message
 * from the bounds at construction. A max below the min shrinks the range to exactly the min, and
 * the two-argument constructor raises a negative min to 0. Null fails.
 */
using FenroTro.AppLogic.Common;
using FenroTro.AppLogic.Data;

namespace FenroTro.AppContents.Validations
{
    public class TextLengthRule : IValidationRule<string>
    {
        public string Validation_message { get; set; }

        public int Min_length { get; set; }
        public int Max_length { get; set; }

        public TextLengthRule(int max_text_length)
        {
            SetData(0, max_text_length);
        }

        public TextLengthRule(int min_text_length, int max_text_length)
        {
            if (min_text_length < 0) { min_text_length = 0; }

            SetData(min_text_length, max_text_length);
        }

        private void SetData(int min_text_length, int max_text_length)
        {
            // For example, the bounds (5, 3) become min 5 and max 5, so only text of length 5
            // passes.
            if (max_text_length < min_text_length)
            {
                Min_length = min_text_length;
                Max_length = min_text_length;
            }
            else
            {
                Min_length = min_text_length;
                Max_length = max_text_length;
            }

            // A min of 0 picks the max-only message. The message is not rebuilt if Min_length or
            // Max_length are changed later.
            if (min_text_length <= 0) 
            { 
                Validation_message = ClientDB.GetTextFormat("TXT_ID_M_MAX_LIMIT_TEXT", Max_length);
            }
            else
            { 
                Validation_message = ClientDB.GetTextFormat("TXT_ID_M_MIN_MAX_LIMIT_TEXT", Min_length, Max_length);
            }
        }

        public bool Check(string value)
        {
            // The is check is false for null, so null text fails instead of throwing.
            if(value is string == false) { return false; }

            int length = 0;
            if(value is string str)
            { length = str.Length; }
            else
            { return false; }

            // Both bounds are inclusive: with 0 and 10, lengths 0 through 10 pass, the empty
            // string included.
            if(length < Min_length || Max_length < length)
            { return false; }

            return true;
        }
    }
}
