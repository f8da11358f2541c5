/*
 * Accepts a search term if, after trimming, it starts with a complete Hangul syllable. It also
 * accepts a term of at least two characters whose first character is not a caseless letter. Null,
 * non-string and blank values fail.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using FenroTro.AppLogic.Common;

namespace FenroTro.AppContents.Validations
{
    public class SearchTextRule<T> : IValidationRule<T>
    {
        public string Validation_message { get; set; }

        public SearchTextRule()
        {
            Validation_message = Localization.Res.TXT_ID_M_RULE_E_SEARCH;
        }

        public bool Check(T value)
        {
            if (value == null) { return false; }

            var str_value = value as string;
            if(string.IsNullOrWhiteSpace(str_value)) { return false; }

            //공백만 입력으로는 검색 불가
            str_value = str_value.Trim();

            //ㄱ~ㅎ은 키보드 떼어냄 처리에 의한 검색가능 lenght가 안됨으로 처리필요.
            if(Regex.IsMatch(str_value[0].ToString(), @"[가-힣]"))
            { return true; }

            // Caseless letters such as a lone jamo fail here, so "ㄱ" is rejected while "가" has
            // already passed. Other text needs two characters, so "a" fails and "ab" passes.
            if(UnicodeCategory.OtherLetter == Char.GetUnicodeCategory(str_value[0]))
            { return false; }

            return 1 < str_value.Length;
        }
    }
}
