/*
 * Stores a string in a file as DES-encrypted UTF-8 bytes and reads it back. EncryptFile makes sure
 * the folder and file exist, then overwrites the file with the ciphertext. DecryptFile reads the
 * whole file, decrypts it into a memory stream and decodes it as UTF-8. Both methods use the same
 * static key and IV, so a file only decrypts with those values.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace LightKeeperService
{
    public class EncryptStringFile
    {
        //定義8字節的key
        private static readonly byte[] DES_Key = new byte[8] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
        //定義8字節的IV
        private static readonly byte[] DES_IV = new byte[8] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// 對檔案做DES加密
        /// </summary>
        /// <param name="_content">內容</param>
        /// <param name="_path">檔Path</param>
        public static void EncryptFile(string _content,string _path)
        {
            // Empty content or path makes the call do nothing, so an existing file keeps its old
            // content.
            if(string.IsNullOrEmpty(_content)|| string.IsNullOrEmpty(_path))
            {
                return;
            }
            if (!File.Exists(_path))
            {
                // Only backslash separators are recognized. A path like "logs\a.dat" creates
                // "logs", while a bare file name creates no directory.
                int lastSeparator = _path.LastIndexOf('\\');
                if (lastSeparator > 0)
                {
                    Directory.CreateDirectory(_path.Substring(0, lastSeparator));
                }
                // The empty file is disposed right away so its handle is released before the
                // stream below reopens it.
                using (FileStream f = File.Create(_path)) { }
            }
            //實例化加密Provider
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            // The key and IV must match the ones DecryptFile sets, or earlier files will no longer
            // decrypt.
            dCSP.Key = DES_Key;
            dCSP.IV = DES_IV;
            ///實例化檔流
            using (FileStream outStream = new FileStream(_path,FileMode.Create,FileAccess.Write))
            {
                byte[] toEncryptArray = Encoding.UTF8.GetBytes(_content);
                //實例化加密流
                using (CryptoStream writerStream = new CryptoStream(outStream, dCSP.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    writerStream.Write(toEncryptArray, 0, toEncryptArray.Length);
                    // This writes the last padded block. For example, 5 UTF-8 bytes become one
                    // 8-byte DES block.
                    writerStream.FlushFinalBlock();
                    return;
                }
            }
        }
        /// <summary>
        /// 對加密檔做DES解密
        /// </summary>
        /// <param name="_path">檔Path</param>
        public static string DecryptFile(string _path)
        {
            if (string.IsNullOrEmpty(_path))
            {
                // An empty path and a missing file both return "", the same result as a file that
                // decrypts to an empty string.
                return "";
            }
            if (!File.Exists(_path))
            {
                return "";
            }
            //實例化解密Provider
            DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
            dCSP.Key = DES_Key;
            dCSP.IV = DES_IV;
            #region 取出加密檔資料到byte陣列
            //取出加密檔資料到byte陣列
            using (FileStream inStream = new FileStream(_path,FileMode.Open,FileAccess.Read))
            {
                byte[] getContent = new byte[inStream.Length];
                inStream.Read(getContent, 0, getContent.Length);
                using(MemoryStream ms =new MemoryStream())
                {
                    using(CryptoStream cStream=new CryptoStream(ms,dCSP.CreateDecryptor(),CryptoStreamMode.Write))
                    {
                        cStream.Write(getContent, 0, getContent.Length);
                        cStream.FlushFinalBlock();
                        // After FlushFinalBlock removes the padding, ms holds exactly the
                        // plaintext bytes.
                        return Encoding.UTF8.GetString(ms.ToArray());
                    }
                }
            }
            #endregion
        }
    }
}
