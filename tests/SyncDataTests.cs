using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using PellaTia;
using SyncData;
using Xunit;

namespace Tests
{
    public class SyncDataTests
    {
        [Fact]
        public void EncryptBase64_DecryptsBackAndCarriesHeader()
        {
            string enc = C_Encrypt.EncryptBase64("LED sync data", "key");
            // the 7-character "!!...!!" header that DataBase strips before decrypting
            Assert.Matches("^!!.{3}!!", enc);
            Assert.Equal("LED sync data", C_Encrypt.DecryptBase64(enc.Substring(7), "key"));
        }

        // The list data file under the SDK's WorkDir, written as DataBase reads it: encrypted with
        // its key, the WorkDir under the project path's SDKv2 key (its 32-bit branch, on a 64-bit
        // system as here). The WorkDir stays one folder: DataBase keeps that key open.
        static readonly string ListDir = Path.Combine(Path.GetTempPath(), "syncdata-" + Guid.NewGuid().ToString("N"));

        static void ReadListFile(string text)
        {
            Directory.CreateDirectory(ListDir);
            string key = (string)typeof(DataBase).GetField("CryptoKey", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            File.WriteAllText(Path.Combine(ListDir, "Mystic Light Online Data.dat"), C_Encrypt.EncryptBase64(text, key));
            PluginFixture.SetValue("", "WorkDir", ListDir, RegistryValueKind.String, CRegistry.PELRAVEL_Project_Path + @"\SDKv2");
            DataBase.ListData = new List<string>();
            DataBase.GetListData();
        }

        [Fact]
        public void ListData_IsTheDataFilesLinesAfterItsMarker()
        {
            ReadListFile("[Edit_Time]\r\n1\r\n[SyncData]\r\nJRGB1,1\r\nJRAINBOW1,2");
            Assert.Equal(new[] { "JRGB1,1", "JRAINBOW1,2" }, DataBase.ListData);
        }

        [Fact]
        public void ListData_IsTheBackup_WhenTheDataFileHoldsNoLines()
        {
            ReadListFile("[Edit_Time]\r\n1");
            Assert.Equal(DataBase.ListData_Backup, DataBase.ListData);
        }
    }
}
