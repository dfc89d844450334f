/*
 * Static helpers that turn a string into MD5 digest bytes or into DES-CBC ciphertext. Each method
 * catches its own exceptions, logs them through USBaseLog and returns an empty string instead of
 * throwing, so callers such as the license check treat "" as failure.
 */
using System;

using System.IO;
using System.Text;
using System.Security.Cryptography;


namespace QuadeNo
{
    class USBaseEncDec
    {
        public static String MD5Decrypt(String strValue)
        {
            try {
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] v = md5.TransformFinalBlock(Encoding.Default.GetBytes(strValue), 0, strValue.Length);
                return Encoding.Default.GetString(v);
            }
            catch(Exception e) {
                USBaseLog.TraceError("MD5Decrypt:{0}", e.Message);
                return "";
            }
        }

        public static String MD5Encrypt(String strValue)
        {
            try {
                MD5 md5 = new MD5CryptoServiceProvider();
                // The 16 digest bytes are read back as text in the system default code page, so
                // the result is not hex and its characters depend on that code page.
                byte[] v = md5.ComputeHash(Encoding.Default.GetBytes(strValue));
                return Encoding.Default.GetString(v);
            } catch(Exception e) {
                USBaseLog.TraceError("MD5Encrypt:{0}", e.Message);
                return "";
            }
        }

        public static String DESEncrypt(String strText, String strEncrKey)
        {
            // Only the first eight key characters are used. This line sits outside the try, so a
            // key shorter than eight characters throws to the caller instead of returning "".
            byte[] byKey = Encoding.ASCII.GetBytes(strEncrKey.Substring(0, 8));
            byte[] byIV = Encoding.ASCII.GetBytes("abcdefgh");
            
            try
            {
                DES des = DES.Create(); 
                des.Mode = CipherMode.CBC;
                // Zero padding rounds the UTF-8 bytes up to a multiple of eight. For example, 10
                // bytes become 16, which Base64 turns into 24 characters.
                des.Padding = PaddingMode.Zeros;

                byte[] pData = Encoding.UTF8.GetBytes(strText);

                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(byKey, byIV), CryptoStreamMode.Write);
                cs.Write(pData, 0, pData.Length);
                cs.FlushFinalBlock();
                return Convert.ToBase64String(ms.ToArray());
            }
            catch (Exception e)
            {
                USBaseLog.TraceError("DESEncrypt:{0}", e.Message);
                return "";
            }
        }
    }
}
