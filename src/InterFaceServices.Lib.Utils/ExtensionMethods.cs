/*
 * Helpers for DataTable, DataRow and LINQ to XML: a table's XML text, a copy made by
 * round-tripping that XML, copying a filtered row sequence into a new table, guarded column reads,
 * and lookup of an element by attribute value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Xml.Linq;

namespace InterFaceServices.iService.Utils
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// 数据表序列化
        /// </summary>
        public static string ToXml(this DataTable source)
        {
            // WriteXml needs a table name for its element names, so an unnamed table gets one;
            // this renames the source table itself.
            if (string.IsNullOrEmpty(source.TableName)) source.TableName = "DataTable";
            StringBuilder sb = new StringBuilder();
            System.IO.StringWriter sw = new System.IO.StringWriter(sb);
            source.WriteXml(sw);
            return sb.ToString();
        }

        /// <summary>
        /// 数据表克隆
        /// </summary>
        public static DataTable DeepClone(this DataTable source)
        {
            // Clone copies only the schema, then ReadXml loads the rows back from the XML that
            // ToXml produced.
            System.IO.StringReader sr = new System.IO.StringReader(source.ToXml());
            DataTable back = source.Clone();
            back.ReadXml(sr);
            return back;
        }

        /// <summary>
        /// 封装的拷贝根据条件查询得到的结果
        /// </summary>
        public static DataTable Wrap(this IEnumerable<DataRow> rows)
        {
            // The first row supplies the schema; an empty sequence yields a table with no columns.
            DataRow first = rows.FirstOrDefault();
            DataTable table = first == null ? new DataTable() : first.Table.Clone();
            foreach (var row in rows)
            {
                // ItemArray copies the values, so the new rows are independent of the source
                // table.
                table.Rows.Add(row.ItemArray);
            }
            return table;
        }

        /// <summary>
        /// 获取指定数据列的值
        /// </summary>
        public static bool GetValue(this DataRow row, string column, ref object value)
        {
            // Returns false and leaves value untouched when the row is null or lacks the column.
            if (row == null || !row.Table.Columns.Contains(column)) return false;
            value = row[column];
            return true;
        }

        /// <summary>
        /// 获取指定属性值的第一个节点
        /// </summary>
        public static XElement Node(this IEnumerable<XElement> descendants, string name, string value)
        {
            // First throws InvalidOperationException when no element matches; elements without the
            // attribute compare as null.
            return descendants.Where(element => (string)element.Attribute(name) == value).First();
        }
    }
}
