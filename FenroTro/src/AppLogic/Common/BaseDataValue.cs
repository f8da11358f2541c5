/*
 * Wraps one boxed value together with the runtime type it had when wrapped, and uses that recorded
 * type to steer every other member. MakeBaseDataValue admits only the types listed in
 * DataValueType and returns EmptyData.EMPTY_BASE_DATA_VALUE for anything else. Equality, SetData
 * and the typed getters all compare against the recorded type first, so a value can only be
 * replaced or read back as the same type. Clone copies the value through a JSON round trip and
 * converts the result back to the recorded type.
 */
using System;

using Newtonsoft.Json;

namespace FenroTro.AppLogic.Common
{
    public class BaseDataValue
    {
        /// <summary>
        /// Boxed payload. SetData can replace it, but only with a value of the type recorded at
        /// construction.
        /// </summary>
        private object _data_value;
        /// <summary>
        /// Fixed at construction and never changed afterwards, so it is the type every later check
        /// compares against.
        /// </summary>
        private readonly Type _data_value_type;

        public object Data_value
        {
            get
            {
                return _data_value;
            }
        }

        public Type Data_value_type
        {
            get
            {
                return _data_value_type;
            }
        }

        public BaseDataValue(object value)
        {
            _data_value = value;
            // A null value gets TYPE_NONE, so two wrappers of null have equal types and the
            // equality operator below treats them as equal.
            _data_value_type = value != null ? value.GetType() : DataValueType.TYPE_NONE;
        }

        /// <summary>
        /// Checks the runtime type of the value rather than T, so an int boxed as object still
        /// passes.
        /// </summary>
        public static bool CheckBaseDataType<T>(T value)
        {
            return CheckBaseDataValueType(value.GetType());
        }

        public static bool CheckBaseDataValueType(Type value_type)
        {
            if (value_type != null)
            {
                // Only the nine DataValueType constants listed here are accepted. Any other type,
                // including TYPE_NONE, falls through to false.
                if (DataValueType.TYPE_BOOL == value_type ||
                    DataValueType.TYPE_INT == value_type ||
                    DataValueType.TYPE_UINT == value_type ||
                    DataValueType.TYPE_LONG == value_type ||
                    DataValueType.TYPE_ULONG == value_type ||
                    DataValueType.TYPE_FLOAT == value_type ||
                    DataValueType.TYPE_DOUBLE == value_type ||
                    DataValueType.TYPE_STRING == value_type ||
                    DataValueType.TYPE_DATETIME == value_type)
                {
                    return true;
                }
            }

            return false;
        }

        public static BaseDataValue MakeBaseDataValue<T>(T value)
        {
            // The null test has to run first, because CheckBaseDataType calls GetType on the
            // value.
            if (value == null ||
                    !CheckBaseDataType(value))
            {
                return EmptyData.EMPTY_BASE_DATA_VALUE;
            }

            return new BaseDataValue(value);
        }

        public static bool operator ==(BaseDataValue data1, BaseDataValue data2)
        {
            // The casts to object make these plain reference checks instead of calls back into
            // this operator. A null on either side, including both sides, returns false.
            if((object)data1 == null || (object)data2 == null)
            {
                return false;
            }

            // Differing recorded types are never equal, even when the values match numerically.
            // For example, 5 recorded as TYPE_INT and 5 recorded as TYPE_LONG compare as not
            // equal.
            if(data1._data_value_type != data2._data_value_type)
            {
                return false;
            }

            // Only reachable when both types already match, so in practice this covers two empty
            // wrappers.
            if(data1._data_value == null && data2.Data_value == null)
            {
                return true;
            }

            Type type = data1._data_value_type;
            if (type != null)
            {
                if (DataValueType.TYPE_BOOL == type)
                {
                    return Convert.ToBoolean(data1._data_value) == Convert.ToBoolean(data2._data_value);
                }
                else if (DataValueType.TYPE_INT == type)
                {
                    return Convert.ToInt32(data1._data_value) == Convert.ToInt32(data2._data_value);
                }
                else if (DataValueType.TYPE_UINT == type)
                {
                    return Convert.ToUInt32(data1._data_value) == Convert.ToUInt32(data2._data_value);
                }
                else if (DataValueType.TYPE_LONG == type)
                {
                    return Convert.ToInt64(data1._data_value) == Convert.ToInt64(data2._data_value);
                }
                else if (DataValueType.TYPE_ULONG == type)
                {
                    return Convert.ToUInt64(data1._data_value) == Convert.ToUInt64(data2._data_value);
                }
                else if (DataValueType.TYPE_FLOAT == type)
                {
                    // Unboxes directly instead of using Convert, so the stored object must really
                    // be a float for this cast to succeed.
                    return (float)data1._data_value == (float)data2._data_value;
                }
                else if (DataValueType.TYPE_DOUBLE == type)
                {
                    return Convert.ToDouble(data1._data_value) == Convert.ToDouble(data2._data_value);
                }
                else if (DataValueType.TYPE_STRING == type)
                {
                    return Convert.ToString(data1._data_value) == Convert.ToString(data2._data_value);
                }
                else if (DataValueType.TYPE_DATETIME == type)
                {
                    return Convert.ToDateTime(data1._data_value) == Convert.ToDateTime(data2._data_value);
                }
            }

            // A recorded type outside the nine listed ones, with non-null values, is never equal,
            // not even to itself.
            return false;
        }

        public static bool operator !=(BaseDataValue data1, BaseDataValue data2)
        {
            return !(data1 == data2);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is BaseDataValue data))
            {
                return false;
            }

            return this == data;
        }

        /// <summary>
        /// Hashes only the recorded type. Equal values always share a type, so they get the same
        /// hash, but every value of one type lands in the same bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return _data_value_type?.GetHashCode() ?? 0;
        }

        /// <summary>
        /// Empty wrappers skip serialization and come back as a new wrapper of null.
        /// </summary>
        public BaseDataValue Clone()
        {
            if(_data_value == null ||
                _data_value_type == DataValueType.TYPE_NONE)
            {
                return new BaseDataValue(null);
            }

            var json_setting = new JsonSerializerSettings
            {
                ObjectCreationHandling = ObjectCreationHandling.Replace
            };

            // Json.NET reads untyped numbers back as long or double, so an int or float returns in
            // a different CLR type. That is why the conversion step follows.
            object obj = JsonConvert.DeserializeObject(JsonConvert.SerializeObject(_data_value), json_setting);
            if(obj == null)
            {
                return new BaseDataValue(null);
            }

            // Converts back to the type recorded on this wrapper. A null result from either step
            // yields an empty wrapper instead of a wrongly typed one.
            object data = Util.ConvertData(obj, _data_value_type);
            if(data == null)
            {
                return new BaseDataValue(null);
            }

            return new BaseDataValue(data);
        }

        /// <summary>
        /// Ignores its argument and always returns default(T), for example 0 for int or null for
        /// string.
        /// </summary>
        public T GetDefaultData<T>(T data)
        {
            return default(T);
        }

        /// <summary>
        /// Requires the exact recorded type, with no conversion. Storing a long into a wrapper
        /// recorded as TYPE_INT returns false and leaves the old value in place.
        /// </summary>
        public bool SetData<T>(T value)
        {
            if (value.GetType() != _data_value_type)
            {
                return false;
            }

            _data_value = value;
            return true;
        }

        /// <summary>
        /// The incoming ref_value must be non-null, because its runtime type selects the check, so
        /// callers pass a placeholder such as 0. On a type mismatch the ref is reset to default(T).
        /// </summary>
        public bool GetData<T>(ref T ref_value)
        {
            if(ref_value == null)
            {
                return false;
            }

            if(ref_value.GetType() != _data_value_type)
            {
                ref_value = default(T);
                return false;
            }

            ref_value = (T)_data_value;
            return true;
        }

        /// <summary>
        /// Returns the value directly when it already is a T. Otherwise it falls back to
        /// Util.ConvertData with typeof(T) and casts the result.
        /// </summary>
        public T GetData<T>()
        {
            if(_data_value is T data)
            {
                return data;
            }

            return (T)Util.ConvertData(_data_value, typeof(T));
        }

        public string ToDataString()
        {
            // Types outside the supported set produce an empty string rather than their ToString
            // text.
            if (!CheckBaseDataValueType(_data_value_type))
            {
                return "";
            }

            // Booleans are written as "0" or "1" rather than "False" or "True". Everything else
            // uses Convert.ToString, which formats numbers and dates with the current culture.
            if (DataValueType.TYPE_BOOL == _data_value_type)
            {
                if (!GetBool())
                {
                    return Convert.ToString(0);
                }

                return Convert.ToString(1);
            }

            return Convert.ToString(_data_value);
        }

        /// <summary>
        /// Each typed getter returns a default on a type mismatch instead of converting. For
        /// example, a wrapper recorded as TYPE_LONG read through GetInt yields 0, not its value.
        /// </summary>
        public bool GetBool()
        {
            if (DataValueType.TYPE_BOOL != _data_value_type || _data_value == null)
            {
                return false;
            }

            return (bool)_data_value;
        }

        public int GetInt()
        {
            if (DataValueType.TYPE_INT != _data_value_type || _data_value == null)
            {
                return 0;
            }

            return (int)_data_value;
        }

        public uint GetUint()
        {
            if (DataValueType.TYPE_UINT != _data_value_type || _data_value == null)
            {
                return 0;
            }

            return (uint)_data_value;
        }

        public long GetLong()
        {
            if (DataValueType.TYPE_LONG != _data_value_type || _data_value == null)
            {
                return 0;
            }

            return (long)_data_value;
        }

        public ulong GetUlong()
        {
            if (DataValueType.TYPE_ULONG != _data_value_type || _data_value == null)
            {
                return 0;
            }

            return (ulong)_data_value;
        }

        public float GetFloat()
        {
            if (DataValueType.TYPE_FLOAT != _data_value_type || _data_value == null)
            {
                return 0;
            }

            return (float)_data_value;
        }

        public double GetDouble()
        {
            if (DataValueType.TYPE_DOUBLE != _data_value_type || _data_value == null)
            {
                return 0;
            }

            return (double)_data_value;
        }

        public string GetString()
        {
            if (DataValueType.TYPE_STRING != _data_value_type ||
                !(_data_value is string data))
            {
                return "";
            }

            return data;
        }

        public DateTime GetDateTime()
        {
            // Returns InitDataValue.INIT_DATE_TIME_VALUE rather than default(DateTime) when the
            // stored value is not a DateTime.
            if (DataValueType.TYPE_DATETIME != _data_value_type || !(_data_value is DateTime))
            {
                return InitDataValue.INIT_DATE_TIME_VALUE;
            }

            return (DateTime)_data_value;
        }
    }
}
