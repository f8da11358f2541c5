/*
 * Reads rows of an XML client database. CDBRowDataSet holds one table's rows as CDBRowData, a row
 * finds a column by child element name, and that element comes back as a CDBData that converts its
 * text with XmlConvert. A row's id and no come from attributes, and its columns come from child
 * elements. A missing row or column yields EmptyData's shared objects rather than a new wrapper,
 * so lookups can be chained, and each converter returns its default when IsNullorEmpty holds for
 * the element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Newtonsoft.Json;
using FenroTro.AppLogic.Model;
using FenroTro.AppContents.Model;
using FenroTro.AppLogic.Common;

namespace FenroTro.AppLogic.Data
{
    public class ClientDBConst
    {
        public const string XML_NODE_TABLE_NAME = "table_name";
    }

    public class CDBData
    {
        private XElement _x_element;

        public CDBData(XElement x_element)
        {
            _x_element = x_element;
        }

        public bool ToBool(bool default_value = false)
        {
            if (_x_element.IsNullorEmpty())
            {
                return default_value;
            }

            // XmlConvert accepts only true, false, 1 and 0, with surrounding white space allowed.
            // Any other text throws FormatException, so "True" fails.
            return System.Xml.XmlConvert.ToBoolean(_x_element.Value);
        }
        public int ToInt(int default_value = 0)
        {
            if (_x_element.IsNullorEmpty())
            {
                return default_value;
            }
            // Parsed in invariant XML form, so "1,000" throws FormatException and a value above
            // int.MaxValue throws OverflowException; the default is used only for an empty
            // element.
            return System.Xml.XmlConvert.ToInt32(_x_element.Value);
        }
        public uint ToUint(uint default_value = 0)
        {
            if (_x_element.IsNullorEmpty())
            {
                return default_value;
            }
            // Negative text such as "-1" throws OverflowException instead of wrapping.
            return System.Xml.XmlConvert.ToUInt32(_x_element.Value);
        }

        public long ToLong(long default_value = 0)
        {
            if (_x_element.IsNullorEmpty())
            {
                return default_value;
            }
            return System.Xml.XmlConvert.ToInt64(_x_element.Value);
        }

        public ulong ToUlong(ulong default_value = 0)
        {
            if (_x_element.IsNullorEmpty())
            {
                return default_value;
            }
            return System.Xml.XmlConvert.ToUInt64(_x_element.Value);
        }
        
        public float ToFloat(float default_value = 0)
        {
            if (_x_element.IsNullorEmpty())
            {
                return default_value;
            }
            // Parsed as a double and then narrowed, so a value beyond float range, such as 1e39,
            // becomes infinity instead of throwing.
            return (float)(System.Xml.XmlConvert.ToDouble(_x_element.Value));
        }

        public double ToDouble(double default_value = 0)
        {
            if (_x_element.IsNullorEmpty())
            {
                return default_value;
            }
            return System.Xml.XmlConvert.ToDouble(_x_element.Value);
        }

        public string ToText(string default_value = "")
        {
            if (_x_element.IsNullorEmpty())
            {
                return default_value;
            }

            // xml에서 & 를 처리하기 위해 대체코드 삽입했던 코드를 제거
            return _x_element.Value.Replace('＆', '&');
        }
        /// <summary>
        /// A DateTime parameter can't default to a non-constant value, so null stands for
        /// InitDataValue.INIT_DATE_TIME_VALUE.
        /// </summary>
        public DateTime ToDateTime(DateTime? default_value = null)
        {
            if (_x_element.IsNullorEmpty())
            {
                return default_value ?? InitDataValue.INIT_DATE_TIME_VALUE;
            }
            return System.Xml.XmlConvert.ToDateTime(_x_element.Value, System.Xml.XmlDateTimeSerializationMode.Unspecified);
        }


        public decimal ToDecimal(decimal? default_value = null)
        {
            if (_x_element.IsNullorEmpty())
            {
                return default_value ?? 0.0m;
            }
            return System.Xml.XmlConvert.ToDecimal(_x_element.Value);
        }

    }
        
    public class CDBRowData
    {
        /// <summary>
        /// The row element. When it is null, GetData, GetID and GetNo return their empty results.
        /// </summary>
        private XElement _x_element;

        /// <summary>
        /// Lets GetText treat the columns of a company-table row as company numbers.
        /// </summary>
        private string _table_name;
        //CDBRowDataSet가 가지고 있는 List와 테이블이름을 Param로 받아와서 값을 셋팅해줌.
        //XElement집어 넣을때 사용하는 List은 넣기전에 CDBRowData로 형변환 하지 말자.(속도 저하)
        public CDBRowData(XElement x_elements, string table_name)
        {
            _x_element = x_elements;
            _table_name = table_name;
        }

        public CDBData GetData(string col_name)
        {
            if (_x_element == null)
            {
                return EmptyData.EMPTY_CDB_DATA;
            }

            var xml_element = _x_element.Element(col_name);

            if(xml_element == null)
            {
                return EmptyData.EMPTY_CDB_DATA;
            }

            return new CDBData(xml_element);
        }

        public string GetID()
        {
            if (_x_element == null)
            {
                return "";
            }

            // A row without an id attribute throws NullReferenceException here, because Attribute
            // returns null.
            return _x_element.Attribute("id").Value;
        }

        public uint GetNo()
        {
            if (_x_element == null)
            {
                return 0;
            }

            // A missing no attribute throws NullReferenceException, and text such as "-1" throws
            // OverflowException.
            return uint.Parse(_x_element.Attribute("no").Value);
        }

        /// <summary>
        /// Reads the column as a company number and returns ClientDB.GetCompanyNameByComID for it.
        /// This happens when text_table_name is "company", or when it is empty and this row belongs
        /// to table company. For example, a company row whose column holds 12 looks up company 12.
        /// Any other table name, or a missing name, gives "".
        /// </summary>
        public string GetText(string col_name, string text_table_name="")
        {
            var str = "";
            CDBData no_data = GetData(col_name);

            if (no_data.IsNullorEmpty()) return "";

            if ( text_table_name.IsNullorEmpty() && _table_name == "company") {
                text_table_name = "company";
            }

            if (text_table_name == "company" )
            {
                str = ClientDB.GetCompanyNameByComID(no_data.ToUint());
            }

            if (str.IsNullorEmpty())
            {
                return "";
            }

            return str;
        }
        
        public string GetLocalizationName()
        {
            // The column name is built from the ClientDB language id: Language_id 2 reads column
            // name_2.
            var col_name = "name_" + Singleton<ClientDB>.Instance.Language_id;
            return GetData(col_name).ToText();
        }
    }

    public class CDBRowDataSet
    {
        private string _table_name;

        public List<CDBRowData> List_cdb_row_data { get { return _list_cdb_row_data; } }
        /// <summary>
        /// The first constructor replaces this list with the caller's own, which is kept rather
        /// than copied, so changes to either list show in both.
        /// </summary>
        private List<CDBRowData> _list_cdb_row_data = new List<CDBRowData>();

        public CDBRowDataSet(List<CDBRowData> list_cdb_row_data, string table_name)
        {
            _list_cdb_row_data = list_cdb_row_data;
            _table_name = table_name;
        }

        /// <summary>
        /// Wraps each element in list order and adds it to the initializer's empty list, so row
        /// order follows the XML.
        /// </summary>
        public CDBRowDataSet(List<XElement> list_x_element, string table_name)
        {
            //생성시 CDBRowData형식으로 집어넣어줌
            foreach (XElement x in list_x_element)
            {
                _list_cdb_row_data.Add(new CDBRowData(x, table_name));
            }
            _table_name = table_name;
        }

        public CDBRowData GetFirstRowData()
        {
            // An empty list gives EmptyData's row instead of throwing on index 0.
            if(_list_cdb_row_data.IsNullorEmpty())
            {
                return EmptyData.EMPTY_CDB_ROW_DATA;
            }

            return _list_cdb_row_data[0];
        }

        /// <summary>
        /// A linear scan that returns the first row whose id matches, so later duplicates are never
        /// reached. Any row scanned without an id attribute throws from GetID.
        /// </summary>
        public CDBRowData GetRowData(string id)
        {
            foreach (var cdb_row_data in _list_cdb_row_data)
            {
                if (id == cdb_row_data.GetID())
                {
                    return cdb_row_data;
                }
            }

            return EmptyData.EMPTY_CDB_ROW_DATA;
        }

        /// <summary>
        /// Parses each row's no attribute again on every call, stopping at the first match.
        /// </summary>
        public CDBRowData GetRowData(uint no)
        {
            foreach (var cdb_row_data in _list_cdb_row_data)
            {
                if (no == cdb_row_data.GetNo())
                {
                    return cdb_row_data;
                }
            }

            return EmptyData.EMPTY_CDB_ROW_DATA;
        }

        /// <summary>
        /// Matches against ToText's result, where ＆ has already become &amp;. Rows where the column
        /// is missing or empty are skipped.
        /// </summary>
        public CDBRowData GetRowData(string col_name, string col_value)
        {
            foreach (var cdb_row_data in _list_cdb_row_data)
            {
                var value_str_data = cdb_row_data.GetData(col_name);

                if ( value_str_data.IsNullorEmpty())
                    continue;

                if (col_value == value_str_data.ToText())
                {
                    return cdb_row_data;
                }
            }

            return EmptyData.EMPTY_CDB_ROW_DATA;
        }
    }
}
