/*
 * Encrypts and decrypts UTF-8 text with DES, passing ciphertext as Base64. Only the first eight
 * characters of the caller's key are used, together with a fixed initialization vector shared by
 * the class. Both methods catch every exception and return their input unchanged.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace InterFaceServices.iService.Utils
{
    public class CryptographyProvider
    {
        /// <summary>
        /// Shared by both methods; decryption recovers the plaintext only with the same vector that
        /// encryption used.
        /// </summary>
        private static byte[] IV = new byte[] { 0x12, 0xef, 0x34, 0x56, 0x78, 0xab, 0xcd, 0x90 };

        /// <summary>
        /// 密钥
        /// </summary>
        public static string Key = "CHANGEME";

        /// <summary>
        /// 加密
        /// </summary>
        public static string DESEncrypt(string encryptString, string encryptKey)
        {
            try
            {
                // DES needs an eight-byte key; a key shorter than eight characters makes Substring
                // throw, and the catch then returns the plaintext as is.
                byte[] key = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
                byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, des.CreateEncryptor(key, IV), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                // FlushFinalBlock pads and writes the last block; without it the output would lack
                // its final bytes.
                cStream.FlushFinalBlock();
                return Convert.ToBase64String(mStream.ToArray());
            }
            catch
            {
                return encryptString;
            }
        }

        /// <summary>
        /// 解密
        /// </summary>
        public static string DESDecrypt(string decryptString, string decryptKey)
        {
            // Null or empty input is returned as is, before any Base64 parsing is tried.
            if (string.IsNullOrEmpty(decryptString)) return decryptString;
            try
            {
                byte[] key = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
                // Text that is not Base64 throws here, and the catch returns it unchanged.
                byte[] inputByteArray = Convert.FromBase64String(decryptString);
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream cStream = new CryptoStream(mStream, des.CreateDecryptor(key, IV), CryptoStreamMode.Write);
                cStream.Write(inputByteArray, 0, inputByteArray.Length);
                cStream.FlushFinalBlock();
                return Encoding.UTF8.GetString(mStream.ToArray());
            }
            catch
            {
                return decryptString;
            }
        }
    }
}
