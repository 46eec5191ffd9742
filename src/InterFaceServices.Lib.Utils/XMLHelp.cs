/*
 * Round-trips objects and XML strings with XmlSerializer. Serializer failures are rethrown as
 * InvalidOperationException with a message that names the failing method and carries the original
 * message.
 */
using System;
using System.Globalization;
using System.Xml.Serialization; 
using System.IO;

using System.Xml;

namespace InterFaceServices.Lib.Utils
{
    public class XMLHelp
    {
        /// <summary>
        /// xml对象序列化
        /// </summary>
        public static string XmlSerialize<T>(T obj) 
        {
            try
            {
                using (StringWriter sw = new StringWriter())
                {
                    // The runtime type of obj is used, so a derived object writes its own members;
                    // a null obj throws NullReferenceException, which the catch does not wrap.
                    XmlSerializer xmlserializer = new XmlSerializer(obj.GetType());
                    xmlserializer.Serialize(sw, obj);
                    // A closed StringWriter keeps its buffer, so ToString still returns the
                    // written text.
                    sw.Close();

                    return sw.ToString();
                }
            }
            catch (InvalidOperationException ex)
            {
                // Only the original message is carried over; the inner exception and stack trace
                // are not attached.
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "方法[{0}]引发异常:{1}.", "XMLHelp.XmlSerialize", ex.Message));
            }
        }

        /// <summary>
        /// xml 反序列化
        /// </summary>
        public static T XmlDESerializer<T>(string strXml)
            where T : class 
        {
            try
            {
                using (StringReader sr = new StringReader(strXml))
                using (XmlReader xmlReader = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    // Malformed XML or an unexpected root element raises
                    // InvalidOperationException, which the catch rewraps.
                    return serializer.Deserialize(xmlReader) as T;
                }
            }
            catch (InvalidOperationException ex)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "方法[{0}]引发异常:{1}.", "XMLHelp.XmlDESerializer", ex.Message));
            }
        }
    }
}
