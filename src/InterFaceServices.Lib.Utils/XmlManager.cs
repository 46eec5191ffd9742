/*
 * Extension methods for XML serialization keyed on the static type T, plus a helper that writes a
 * DataRow as one child element per column under a named root.
 */
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Data;
using System.Xml.Linq;

namespace InterFaceServices.iService.Utils
{
    public static class XmlManager
    {
        public static string Serialize<T>(this T o)
            where T : class
        {
            string returnValue = "";
            // The serializer is built from the static type T, unlike XMLHelp.XmlSerialize, which
            // uses the runtime type.
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (TextWriter writer = new StringWriter(new StringBuilder()))
            {
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace stops the serializer from adding
                // its default xsi and xsd declarations to the root.
                ns.Add("", "");
                serializer.Serialize(writer, o, ns);
                returnValue = writer.ToString();
            }
            return returnValue;
        }


        public static T Deserialize<T>(this string xml)
            where T : class
        {
            T returnValue = null;
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringReader reader = new StringReader(xml))
            using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
            {
                returnValue = serializer.Deserialize(xmlReader) as T;
            }
            return returnValue;
        }

        /// <summary>
        /// 构造Xml
        /// </summary>
        /// <param name="row">当前行数据</param>
        /// <param name="xmlRoot">根节点名,Xml第一个子节点</param>
        public static string BuildXml(DataRow row, string xmlRoot)
        {
            XElement root = new XElement(xmlRoot);
            foreach (DataColumn column in row.Table.Columns)
            {
                // Each column becomes a child element named after it; a column name that is not a
                // valid XML name makes XElement throw.
                root.Add(new XElement(column.ColumnName, row[column]));
            }
            // XElement.ToString returns indented XML without an XML declaration.
            return root.ToString();
        }
    }
}
