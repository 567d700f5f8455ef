/*
 * Encrypts and decrypts strings with AES, deriving both key and IV from one passphrase by hashing
 * it. Text goes through UTF-8, then a CryptoStream writing into a MemoryStream, then Base64 (or
 * the reverse). Both methods swallow every exception and return an empty string instead, so
 * callers cannot tell a failure from empty input.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SyncData
{
    public static class C_Encrypt
    {

        /// <summary>
        /// The result is the marker "!!MSI!!" followed by Base64 of the ciphertext; for example a
        /// 5-byte plaintext pads to one 16-byte block, giving 24 Base64 characters after the
        /// marker.
        /// </summary>
        public static string EncryptBase64(string SourceStr, string CryptoKey)
        {
            string encStr = "";

            try
            {
                AesCryptoServiceProvider cryptProvider = new AesCryptoServiceProvider();

                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                SHA256CryptoServiceProvider sha256 = new SHA256CryptoServiceProvider();

                // SHA-256 yields 32 bytes, so AES runs with a 256-bit key; MD5 yields 16 bytes,
                // matching the 128-bit block size the IV needs.
                byte[] Key = sha256.ComputeHash(Encoding.UTF8.GetBytes(CryptoKey));
                byte[] IV = md5.ComputeHash(Encoding.UTF8.GetBytes(CryptoKey));

                cryptProvider.Key = Key;
                cryptProvider.IV = IV;
                byte[] plainBytes = Encoding.UTF8.GetBytes(SourceStr);
                using (MemoryStream outMS = new MemoryStream())
                {
                    using (CryptoStream transform = new CryptoStream(outMS, cryptProvider.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        transform.Write(plainBytes, 0, plainBytes.Length);
                        // FlushFinalBlock writes the padded last block; reading outMS before it
                        // would lose those bytes.
                        transform.FlushFinalBlock();
                        encStr = "!!MSI!!" + Convert.ToBase64String(outMS.ToArray());
                    }
                }
            }
            catch (Exception)
            {

            }
            return encStr;
        }
        /// <summary>
        /// Expects bare Base64 without the "!!MSI!!" marker, since '!' makes FromBase64String throw
        /// and the method return "".
        /// </summary>
        public static string DecryptBase64(string SourceStr, string CryptoKey)
        {
            string decStr = "";

            try
            {
                AesCryptoServiceProvider cryptProvider = new AesCryptoServiceProvider();

                MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
                SHA256CryptoServiceProvider sha256 = new SHA256CryptoServiceProvider();

                byte[] Key = sha256.ComputeHash(Encoding.UTF8.GetBytes(CryptoKey));
                byte[] IV = md5.ComputeHash(Encoding.UTF8.GetBytes(CryptoKey));

                cryptProvider.Key = Key;
                cryptProvider.IV = IV;
                byte[] plainBytes = Convert.FromBase64String(SourceStr);
                using (MemoryStream outMS = new MemoryStream())
                {
                    using (CryptoStream transform = new CryptoStream(outMS, cryptProvider.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        transform.Write(plainBytes, 0, plainBytes.Length);
                        transform.FlushFinalBlock();
                        decStr = Encoding.UTF8.GetString(outMS.ToArray());
                    }
                }
            }
            catch (Exception)
            {

            }
            return decStr;
        }

    }
}
