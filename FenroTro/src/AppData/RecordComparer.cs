/*
 * Two comparers order Records by the value stored in one column: one ascending, one descending.
 * Each comparer first checks the records themselves with IsNullorEmpty, then the column values,
 * where a missing column arrives as the empty marker from GetColumnDataValueByColumnID. Only after
 * both checks does it compare two values of the same DataValueType with the matching getter. The
 * descending comparer mirrors the ascending one step for step: value comparisons swap their
 * operands, and null or empty entries move from the front to the back. Pairs whose types differ,
 * or whose type is not handled, compare as equal.
 */
using FenroTro.AppLogic.Common;
using System;
using System.Collections.Generic;
using System.Text;

namespace FenroTro.AppData
{
    //==========================================================================================================
    // 클라이언트에서 사용할 데이터 정렬을 위한 Comparer 
    //==========================================================================================================
    public class RecordAscendingComparer : IComparer<Record>//원소들 사이에 순서가 존재하도록 만든다
    {
        /// <summary>
        /// Column number whose value decides the order; it is fixed at construction.
        /// </summary>
        int _column_no;

        public RecordAscendingComparer(int column_no)
        {
            _column_no = column_no;
        }

        /// <summary>
        /// Called only when at least one side is null or empty. Both null or empty gives 0;
        /// otherwise the missing side counts as smaller. A missing left with a present right gives
        /// -1, and a present left with a missing right gives 1, so such entries sort first.
        /// </summary>
        private int CompareNullData(bool is_null_left, bool is_null_right)
        {
            if (is_null_left & is_null_right)
            {// 둘 다 null 이면 같은 값, 0리턴
                return 0;
            }

            if (!is_null_right)
            {// 우항이 null 이 아니면 -1리턴
                return -1;
            }

            return 1;
        }

        public int Compare(Record x, Record y)
        {
            bool is_null_left = x.IsNullorEmpty();
            bool is_null_right = y.IsNullorEmpty();
            // This first check looks at the Record objects themselves, before any column lookup.
            if (is_null_left || is_null_right)
            {// 둘 중 하나가 null 이면
                return CompareNullData(is_null_left, is_null_right);
            }

            // 두 record에 대해 값을 비교한다...
            BaseDataValue left = x.GetColumnDataValueByColumnID(_column_no);
            BaseDataValue right = y.GetColumnDataValueByColumnID(_column_no);

            // A record without the sort column gets the empty marker here, so this second check
            // also covers rows missing that column.
            is_null_left = left.IsNullorEmpty();
            is_null_right = right.IsNullorEmpty();
            if (is_null_left || is_null_right)
            {// 둘 중 하나가 null 이면
                return CompareNullData(is_null_left, is_null_right);
            }

            // Only the left side's type picks the branch, and the right side must match it
            // exactly. An int against a long is not widened; it falls through to 0.
            if (left.Data_value_type == DataValueType.TYPE_INT)
            {
                if (left.Data_value_type == right.Data_value_type)
                {
                    // Worked case: 3 against 7 gives a negative result, which places x before y.
                    return left.GetInt().CompareTo(right.GetInt());
                }
            }
            else if (left.Data_value_type == DataValueType.TYPE_UINT)
            {
                if (left.Data_value_type == right.Data_value_type)
                {
                    return left.GetUint().CompareTo(right.GetUint());
                }
            }
            else if (left.Data_value_type == DataValueType.TYPE_LONG)
            {
                if (left.Data_value_type == right.Data_value_type)
                {
                    return left.GetLong().CompareTo(right.GetLong());
                }
            }
            else if (left.Data_value_type == DataValueType.TYPE_ULONG)
            {
                if (left.Data_value_type == right.Data_value_type)
                {
                    return left.GetUlong().CompareTo(right.GetUlong());
                }
            }
            else if (left.Data_value_type == DataValueType.TYPE_FLOAT)
            {
                if (left.Data_value_type == right.Data_value_type)
                {
                    // float.CompareTo ranks NaN below every other number, so NaN values come first
                    // in ascending order; double behaves the same.
                    return left.GetFloat().CompareTo(right.GetFloat());
                }
            }
            else if (left.Data_value_type == DataValueType.TYPE_DOUBLE)
            {
                if (left.Data_value_type == right.Data_value_type)
                {
                    return left.GetDouble().CompareTo(right.GetDouble());
                }
            }
            else if (left.Data_value_type == DataValueType.TYPE_STRING)
            {
                if (left.Data_value_type == right.Data_value_type)
                {
                    // string.CompareTo uses the current culture's rules, so the order of text can
                    // differ with the device's language settings.
                    return left.GetString().CompareTo(right.GetString());
                }
            }
            else if (left.Data_value_type == DataValueType.TYPE_BOOL)
            {
                if (left.Data_value_type == right.Data_value_type)
                {
                    // false sorts before true.
                    return left.GetBool().CompareTo(right.GetBool());
                }
            }
            else if (left.Data_value_type == DataValueType.TYPE_DATETIME)
            {
                if (left.Data_value_type == right.Data_value_type)
                {
                    // Raw tick counts are compared. Equality is tested first, so the <= branch
                    // below acts as a strict less-than.
                    long left_ticks = left.GetDateTime().Ticks;
                    long right_ticks = right.GetDateTime().Ticks;

                    if (left_ticks == right_ticks)
                    {
                        return 0;
                    }
                    else if (left_ticks <= right_ticks)
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
            // Reached when the two types differ or the type has no branch above; the comparer then
            // treats the pair as equal.
            return 0;
        }
    }

    /// <summary>
    /// Same steps as the ascending comparer with the result reversed, null or empty handling
    /// included.
    /// </summary>
    public class RecordDescendingComparer : IComparer<Record>//원소들 사이에 순서가 존재하도록 만든다
    {
        int _column_no;

        public RecordDescendingComparer(int column_no)
        {
            _column_no = column_no;
        }

        /// <summary>
        /// A present left against a missing right gives -1, and the reverse gives 1, so missing
        /// values end up after all real ones.
        /// </summary>
        private int CompareNullData(bool is_null_left, bool is_null_right)
        {
            if (is_null_left & is_null_right)
            {// 둘 다 null 이면 같은 값, 0리턴
                return 0;
            }

            if (!is_null_left)
            {// 좌항이 null 이 아니면 -1리턴
                return -1;
            }

            return 1;
        }

        public int Compare(Record x, Record y)
        {
            bool is_null_left = x.IsNullorEmpty();
            bool is_null_right = y.IsNullorEmpty();
            if (is_null_left || is_null_right)
            {// 둘 중 하나가 null 이면
                return CompareNullData(is_null_left, is_null_right);
            }

            //내림차순으로
            // 두 record에 대해 값을 비교한다...
            BaseDataValue left = x.GetColumnDataValueByColumnID(_column_no);
            BaseDataValue right = y.GetColumnDataValueByColumnID(_column_no);

            is_null_left = left.IsNullorEmpty();
            is_null_right = right.IsNullorEmpty();
            if (is_null_left || is_null_right)
            {// 둘 중 하나가 null 이면
                return CompareNullData(is_null_left, is_null_right);
            }

            if (left.Data_value_type == DataValueType.TYPE_INT)
            {
                if (left.Data_value_type == right.Data_value_type)
                {
                    // Operands are swapped: 3 against 7 evaluates 7.CompareTo(3), a positive
                    // result, so the larger value comes first.
                    return right.GetInt().CompareTo(left.GetInt());
                }
            }
            else if (left.Data_value_type == DataValueType.TYPE_UINT)
            {
                if (left.Data_value_type == right.Data_value_type)
                {
                    return right.GetUint().CompareTo(left.GetUint());
                }
            }
            else if (left.Data_value_type == DataValueType.TYPE_LONG)
            {
                if (left.Data_value_type == right.Data_value_type)
                {
                    return right.GetLong().CompareTo(left.GetLong());
                }
            }
            else if (left.Data_value_type == DataValueType.TYPE_ULONG)
            {
                if (left.Data_value_type == right.Data_value_type)
                {
                    return right.GetUlong().CompareTo(left.GetUlong());
                }
            }
            else if (left.Data_value_type == DataValueType.TYPE_FLOAT)
            {
                if (left.Data_value_type == right.Data_value_type)
                {
                    return right.GetFloat().CompareTo(left.GetFloat());
                }
            }
            else if (left.Data_value_type == DataValueType.TYPE_DOUBLE)
            {
                if (left.Data_value_type == right.Data_value_type)
                {
                    return right.GetDouble().CompareTo(left.GetDouble());
                }
            }
            else if (left.Data_value_type == DataValueType.TYPE_STRING)
            {
                if (left.Data_value_type == right.Data_value_type)
                {
                    return right.GetString().CompareTo(left.GetString());
                }
            }
            else if (left.Data_value_type == DataValueType.TYPE_BOOL)
            {
                if (left.Data_value_type == right.Data_value_type)
                {
                    return right.GetBool().CompareTo(left.GetBool());
                }
            }
            else if (left.Data_value_type == DataValueType.TYPE_DATETIME)
            {
                if (left.Data_value_type == right.Data_value_type)
                {
                    // The local names are crossed, so left_ticks holds y's ticks. An earlier x
                    // therefore gives 1 and sorts after a later y.
                    long left_ticks = right.GetDateTime().Ticks;
                    long right_ticks = left.GetDateTime().Ticks;

                    if (left_ticks == right_ticks)
                    {
                        return 0;
                    }
                    else if (left_ticks <= right_ticks)
                    {
                        return -1;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
            // As in ascending order, mismatched or unhandled types count as equal.
            return 0;
        }
    }
}
