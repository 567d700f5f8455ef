/*
 * Loads a support-list package from a JSON file on disk and turns it into typed objects.
 * GetSupportListPackage reads the text through GetFileContent, which can route the content through
 * DecryptBase64 before returning it. The text then goes to JSONDeSerializer, which maps it onto
 * the nested data-contract classes. Each stage returns an empty string, default or null instead of
 * throwing, so the caller sees one null result for every kind of failure.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.IO;

namespace API_Dynamic
{
    public class CheckSupported
    {
        /// <summary>
        /// Returns null if the file is missing, the content is blank, deserialization fails, or the
        /// JSON has no "Support" object. Callers can rely on a non-null result always having
        /// Support set.
        /// </summary>
        public SupportListPackage GetSupportListPackage(string FilePath)
        {
            if (System.IO.File.Exists(FilePath))
            {
                SupportListPackage slp = null;
                // GetFileContent returns an empty string for a missing file, so this call cannot
                // throw for that case.
                string FileContent = CheckSupported.GetFileContent(FilePath);
                if (string.IsNullOrWhiteSpace(FileContent) == false)
                {
                    // JSONDeSerializer logs parse errors and returns null, which the next check
                    // treats like any other invalid input.
                    slp = CheckSupported.JSONDeSerializer<SupportListPackage>(FileContent);
                    if (slp != null && slp.Support != null)
                    {
                        return slp;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// File Content
        /// </summary>
        /// <param name="_FilePath">File Path</param>
        /// <returns>File Content</returns>
        public static string GetFileContent(string _FilePath)
        {
            // Returns an empty string for a missing file, never null.
            if (System.IO.File.Exists(_FilePath))
            {
                string line = "";
                System.Text.StringBuilder _sBuild = new System.Text.StringBuilder();
                using (System.IO.StreamReader sr = new System.IO.StreamReader(_FilePath))
                {
                    // ReadLine strips each line ending and AppendLine adds Environment.NewLine
                    // back, so mixed line endings become uniform and the result always ends with a
                    // newline when the file has any lines.
                    while ((line = sr.ReadLine()) != null)
                    {
                        _sBuild.AppendLine(line);
                    }
                }
                string tag = "";
                // For content of seven characters or fewer, tag stays empty and the whole content
                // is returned unchanged.
                if (_sBuild.Length > 7)
                {
                    tag = _sBuild.ToString(0, 7);
                }
                if (tag.Equals("!!PELRAVEL!!"))
                {
                    return DecryptBase64(_sBuild.ToString(7, _sBuild.Length - 7), 232345599.ToString("X"));
                }
                else
                {
                    return _sBuild.ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Decrypt
        /// </summary>
        /// <param name="SourceStr">Encrypted Byte[]</param>
        /// <param name="CryptoKey">Encrypted Key</param>
        /// <returns>string</returns>
        public static string DecryptBase64(string SourceStr, string CryptoKey)
        {
            // Returns an empty string when anything fails, such as invalid Base64, a wrong key or
            // bad padding, because the catch only prints the message.
            string decStr = "";
            try
            {
                // Declear ObjCrypto
                AesCryptoServiceProvider cryptoService = new AesCryptoServiceProvider();
                MD5CryptoServiceProvider m5 = new MD5CryptoServiceProvider();
                SHA256CryptoServiceProvider sha256 = new SHA256CryptoServiceProvider();
                // The same key string is hashed twice. SHA-256 gives 32 bytes for an AES-256 key,
                // and MD5 gives 16 bytes, which matches the AES block size required for the IV.
                byte[] key = sha256.ComputeHash(Encoding.UTF8.GetBytes(CryptoKey));
                byte[] iv = m5.ComputeHash(Encoding.UTF8.GetBytes(CryptoKey));

                cryptoService.Key = key;
                cryptoService.IV = iv;

                // Base64 to Byte[]
                byte[] txtB = Convert.FromBase64String(SourceStr);
                using (MemoryStream source = new MemoryStream())
                {
                    // In write mode, decrypted bytes are pushed into the memory stream.
                    // FlushFinalBlock must run before source.ToArray(), or the last block and its
                    // padding would not be written yet.
                    using (CryptoStream decryptor = new CryptoStream(source, cryptoService.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        decryptor.Write(txtB, 0, txtB.Length);
                        decryptor.FlushFinalBlock();

                        // Byte[] to string
                        decStr = System.Text.Encoding.UTF8.GetString(source.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return decStr;
        }

        /// <summary>
        /// JSON Deserializer
        /// </summary>
        /// <param name="JSONString">JSON string object</param>
        /// <returns>T</returns>
        public static T JSONDeSerializer<T>(string JSONString)
        {
            // Stays default(T), which is null for reference types, if the JSON is malformed or
            // does not match T.
            T t = default(T);
            try
            {
                using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(JSONString)))
                {
                    t = (T)new DataContractJsonSerializer(typeof(T)).ReadObject(stream);
                }
            }
            catch (Exception ex)
            {
                // The full exception, including its stack trace, goes to the library log, and the
                // caller receives the default value.
                Log.LibLogWriter("JSON deserializer" + ex.ToString(), true);
            }
            return t;
        }

        #region JSON Class
        /// <summary>
        /// Only members marked DataMember are read, by their JSON names. Members absent from the
        /// JSON keep their defaults: 0 for the uint fields and null for the strings and arrays.
        /// </summary>
        [DataContract]
        public class SupportContent
        {
            [DataMember(Name = "OnlyIntel")]
            public uint OnlyIntel { get; set; }

            [DataMember(Name = "DenyNB")]
            public uint DenyNB { get; set; }

            [DataMember(Name = "Platform")]
            public string Platform { get; set; }

            [DataMember(Name = "Allow")]
            public string[] Allow { get; set; }

            [DataMember(Name = "Deny")]
            public string[] Deny { get; set; }

            [DataMember(Name = "AllowLangID")]
            public uint[] AllowLangID { get; set; }

            [DataMember(Name = "DenyLangID")]
            public uint[] DenyLangID { get; set; }

            [DataMember(Name = "DeviceType")]
            public string[] DeviceType { get; set; }

            /// <summary>
            /// A jagged array, so each inner array can hold a different number of strings.
            /// </summary>
            [DataMember(Name = "DeviceID")]
            public string[][] DeviceID { get; set; }

            [DataMember(Name = "DenyDeviceType")]
            public string[] DenyDeviceType { get; set; }

            [DataMember(Name = "DenyDeviceID")]
            public string[][] DenyDeviceID { get; set; }

            [DataMember(Name = "AllowMIA")]
            public string[] AllowMIA { get; set; }

            [DataMember(Name = "DenyMIA")]
            public string[] DenyMIA { get; set; }
        }
        /// <summary>
        /// Top-level JSON object. GetSupportListPackage only checks that Support is present, and
        /// the other members may be null or 0.
        /// </summary>
        [DataContract]
        public class SupportListPackage
        {
            [DataMember(Name = "Modify")]
            public string Modify { get; set; }

            [DataMember(Name = "Component")]
            public string Component { get; set; }

            [DataMember(Name = "DisplayStr")]
            public string DisplayStr { get; set; }

            [DataMember(Name = "TypeID")]
            public int TypeID { get; set; }

            [DataMember(Name = "TypeName")]
            public string TypeName { get; set; }

            [DataMember(Name = "Level")]
            public int Level { get; set; }

            [DataMember(Name = "File")]
            public string File { get; set; }

            [DataMember(Name = "CRC")]
            public string CRC { get; set; }

            [DataMember(Name = "Parameter")]
            public string Parameter { get; set; }

            [DataMember(Name = "Support")]
            public SupportContent Support { get; set; }
        }
        #endregion

    }

}
