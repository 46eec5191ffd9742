/*
 * Converts objects to and from BinaryFormatter bytes, either as Base64 text or as a file on disk.
 * Serialize pairs with Deserialize through a Base64 string, and SerializeToFile pairs with
 * DeserializeFromFile through a file path. The object's type must be marked serializable for the
 * formatter to accept it.
 */
using System;
using System.Linq;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace InterFaceServices.iService.Utils
{
    public class BinarySerializer
    {
        /// <summary>
        /// 将类对象序列化二进制字符串
        /// </summary>
        public static string Serialize<T>(T obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(ms, obj);
                // Base64 turns the raw formatter bytes into text; Deserialize reverses this with
                // Convert.FromBase64String, which throws FormatException on text that is not
                // Base64.
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// 类对象序列化到二进制文件中
        /// </summary>
        public static void SerializeToFile<T>(T obj, string path, string fileName)
        {
            // A missing directory is created first, so the FileStream below can open a path in a
            // new folder.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            string currentPath = Path.Combine(path, fileName);
            // FileMode.Create truncates an existing file of the same name, so each call replaces
            // its earlier content.
            using (FileStream fs = new FileStream(currentPath, FileMode.Create))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Serialize(fs, obj);
                fs.Flush();
            }
        }

        /// <summary>
        /// 将二进制字符串反序列化为类对象
        /// </summary>
        public static TResult Deserialize<TResult>(string s) where TResult : class
        {
            byte[] bytes = Convert.FromBase64String(s);
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                // The as cast yields null instead of throwing when the stored object is not a
                // TResult.
                return formatter.Deserialize(ms) as TResult;
            }
        }

        /// <summary>
        /// 将二进制文件反序列化为类对象
        /// </summary>
        public static TResult DeserializeFromFile<TResult>(string path)
            where TResult : class
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                return formatter.Deserialize(fs) as TResult;
            }
        }
    }
}
