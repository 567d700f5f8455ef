/*
 * Loads a list of section-header strings from an encrypted data file whose folder is read from a
 * registry value under HKEY_LOCAL_MACHINE, and keeps a built-in list to fall back on. GetListData
 * finds the folder with GetExternalKeyValue, reads the whole file, drops its first seven
 * characters and decrypts the rest with CryptoKey. It then appends every line after the first
 * "[SyncData]" line to the shared static ListData. GetOnlineDataTime reads a file the same way
 * with a different key and returns the number on the line after "[Edit_Time]".
 */
namespace SyncData
{
  #region ***** Namespaces *****

  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Text;
  using Microsoft.Win32;
  using System.ComponentModel;


  #endregion ***** Namespaces *****

  public partial class DataBase
  {
    /// <summary>
    /// Built-in section headers, beginning and ending with an empty string, copied into ListData
    /// when a file is found but yields no lines; unlike a loaded list it contains the "[SyncData]"
    /// marker itself.
    /// </summary>
    public static List<string> ListData_Backup = new List<string>()
    {
      "",
      "[SyncData]",
      "[ItemIndex]",
      "[SelectedItemIndex]",
      "[DataVersion]",
      "[DataCategoryAll]",
      "[DataCategory]",
      "[SelectedSoftware]",
      "[Category-Software-AutoTune]",
      "[Category-Software-LightSync]",
      "[Category-Software-TouchUp]",
      "[Category-AutoTune-CF]",
      "[Category-AutoTune-CR]",
      "[Category-AutoTune-CM]",
      "[Category-Syncdata-Mucisheng]",
      "[Category-Syncdata-Music]",
      "[Category-Syncdata-Manual]",
      "[Category-Syncdata-Setting]",
      "[Category-Syncdata-SettingColor]",
      "[Category-Syncdata-SettingDirection]",
      "[Category-Syncdata-AddCategory1]",
      "[Category-Syncdata-AddCategory2]",
      "[Category-Syncdata-AddCategory3]",
      "[Category-Syncdata-BlockColor]",
      "[Category-Syncdata-QuestionCustomColors]",
      "[Category-Syncdata-dtCustomColorsValue]",
      "[Category-Syncdata-NameBlock]",
      "[Category-Syncdata-Guide]",
      "[Category-Syncdata-ColorWheel]",
      "[Category-Syncdata-HSVControlValue_Header]",
  "[Category-Syncdata-HSVControlValue_Mucisheng]",
  "[Category-Syncdata-HSVControlValue_Music]",
  "[Category-Syncdata-HSVControlValue_Manual]",
  "[Category-Syncdata-HSVControlValue_Setting]",
      "[Software-AutoTune-CF-BF570]",
      "[Software-AutoTune-CR-1080SeriesGraphicsDevices]",
      "[Software-AutoTune-CM-1080SeriesGraphicsDevices]",
      "[Common-SDK2Path]",
      "[GalaxyControll-AutoTune-CF-BF570-Set-Init-Format]",
      "[GalaxyControll-AutoTune-CF-BF570-Set-Init-Zone1_Setting]",
      "[GalaxyControll-AutoTune-CF-BF570-Set-Init-Zone1_SmartControl]",
      "[GalaxyControll-AutoTune-CF-BF570-Set-Init-Zone1_Verify]",
      "[GalaxyControll-AutoTune-CF-BF570-Set-Init-Zone2_Setting]",
      "[GalaxyControll-AutoTune-CF-BF570-Set-Init-Zone2_SmartControl]",
      "[GalaxyControll-AutoTune-CF-BF570-Set-Init-Zone2_Verify]",
      "[GalaxyControll-AutoTune-CF-BF570-Set-Init-Zone3_Setting]",
      "[GalaxyControll-AutoTune-CF-BF570-Set-Init-Zone3_SmartControl]",
      "[GalaxyControll-AutoTune-CF-BF570-Set-Init-Zone3_Verify]",
      "[GalaxyControll-AutoTune-CF-BF570-Set-Init-Zone4_Setting]",
      "[GalaxyControll-AutoTune-CF-BF570-Set-Init-Zone4_SmartControl]",
      "[GalaxyControll-AutoTune-CF-BF570-Set-Init-Zone4_Verify]",
      "[GalaxyControll-AutoTune-CM-1080SeriesGraphicsDevices-R-Set-1]",
      "[GalaxyControll-AutoTune-CM-1080SeriesGraphicsDevices-R-Set-2]",
      "[GalaxyControll-AutoTune-CM-1080SeriesGraphicsDevices-R-Set-3]",
      "[GalaxyControll-AutoTune-CM-1080SeriesGraphicsDevices-R-Set-4]",
      "[GalaxyControll-AutoTune-CM-1080SeriesGraphicsDevices-R-Set-Adjust]",
      "[GalaxyControll-AutoTune-CM-1080SeriesGraphicsDevices-R-Set-Any-LED]",
      "[GalaxyControll-AutoTune-CM-1080SeriesGraphicsDevices-R-Set-Any-LED(0-0)]",
      "[GalaxyControll-AutoTune-CM-1080SeriesGraphicsDevices-R-Set-Pos-File]",
      "[GalaxyControll-AutoTune-CM-1080SeriesGraphicsDevices-R-Set-Pos-File-Bak]",
      "[GalaxyControll-AutoTune-CM-1080SeriesGraphicsDevices-R-Set-Pos]",
      "[GalaxyControll-AutoTune-CM-1080SeriesGraphicsDevices-R-Set-Pos-Bak]",
      "[GalaxyControll-Syncdata-Mucisheng-Format]",
      "[GalaxyControll-Syncdata-Mucisheng-Script]",
      "[GalaxyControll-Syncdata-Music-Format]",
      "[GalaxyControll-Syncdata-Music-Title]",
      "[GalaxyControll-Syncdata-Music-Script]",
      "[GalaxyControll-Syncdata-Manual-Format]",
      "[GalaxyControll-Syncdata-Manual-Script]",
      "[GalaxyControll-Syncdata-Set-Init-Format]",
      "[GalaxyControll-Syncdata-Set-Init-Zone1_Setting]",
      "[GalaxyControll-Syncdata-Set-Init-Zone1_SmartControl]",
      "[GalaxyControll-Syncdata-Set-Init-Zone1_Verify]",
      "[GalaxyControll-Syncdata-Set-Init-Zone2_Setting]",
      "[GalaxyControll-Syncdata-Set-Init-Zone2_SmartControl]",
      "[GalaxyControll-Syncdata-Set-Init-Zone2_Verify]",
      "[GalaxyControll-Syncdata-Set-Init-Zone3_Setting]",
      "[GalaxyControll-Syncdata-Set-Init-Zone3_SmartControl]",
      "[GalaxyControll-Syncdata-Set-Init-Zone3_Verify]",
      "[GalaxyControll-Syncdata-Set-Init-Zone4_Setting]",
      "[GalaxyControll-Syncdata-Set-Init-Zone4_SmartControl]",
      "[GalaxyControll-Syncdata-Set-Init-Zone4_Verify]",
      "[GalaxyControll-Syncdata-CustomColorsValue]",
      "[GalaxyControll-Syncdata-dtCustomColorsValue]",
      "[GalaxyControll-Syncdata-Header-Format]",
      "[GalaxyControll-Syncdata-Header-Script]",
      "[GalaxyControll-Syncdata-Name-Script-not-use]",
      "[GalaxyControll-Syncdata-Name-Script]",
      "[GalaxyControll-Syncdata-Add-Format]",
      "[GalaxyControll-Syncdata-Add-Script]",
      "[GalaxyControll-Syncdata-AddCategory-Script]",
      "[Software-Syncdata-MuciShengAndMusic]",
      "[Software-Syncdata-ManualAndSetting]",
      "",
    };

    /// <summary>
    /// Shared result of GetListData; each call appends to it without clearing, so the fallback
    /// check below only sees an empty list on a first, fruitless load.
    /// </summary>
    public static List<string> ListData = new List<string>();

    /***** Decrypt *****/

    private static string CryptoKey = "YOUR_CRYPTO_KEY";

    /// <summary>
    /// Reads the edit time stored in an encrypted data file.
    /// </summary>
    /// <param name="path">
    /// Data file path.</param>
    /// <returns>
    /// Edit time, or 0 when it cannot be read.
    /// </returns>

    private static long GetOnlineDataTime(string path)
    {
      // Stays 0 when the file is missing, the decrypted text is blank, the marker is absent or the
      // next line is not a whole number.
      long latest_update = 0;

      if (File.Exists(path))
      {
        string s = "";
        // The key for this file is the hexadecimal text of this constant, not CryptoKey.
        string t2 = 232345599.ToString("X");
        StringBuilder sb = new StringBuilder();
        using (StreamReader sr = new StreamReader(path))
        {
          while ((s = sr.ReadLine()) != null)
          {
            sb.AppendLine(s);
          }
        }

        // AppendLine rejoins the lines with line breaks; the first seven characters are skipped
        // before decrypting, and a file shorter than seven characters makes ToString throw, which
        // this method does not catch.
        s = C_Encrypt.DecryptBase64(sb.ToString(7, sb.Length - 7), t2);

        if (!string.IsNullOrWhiteSpace(s))
        {
          bool next_read = false;
          // Only the line right after the first line containing the marker is parsed, e.g. lines
          // "[Edit_Time]", "1234" return 1234; if the marker is on the last line the loop ends and
          // 0 is returned.
          foreach (string str in new List<string>(s.Split(new string[] { "\r\n" }, StringSplitOptions.None).ToList()))
          {
            if (next_read.Equals(true))
            {
              bool parse_flag = false;
              long long_outvalue = 0;
              parse_flag = long.TryParse(str, out long_outvalue);
              if (parse_flag.Equals(true))
              {
                latest_update = long_outvalue;
              }

              // Stops after that one line whether or not it parsed.
              break;
            }

            if (str.IndexOf("[Edit_Time]") > -1)
            {
              next_read = true;
            }
          }
        }
      }

      return latest_update;
    }

    public static void GetListData()
    {
      // An empty string comes back when the key or value is missing or reading fails, which makes
      // the path below a backslash plus the file name.
      string dragon_center_path = GetExternalKeyValue(@"SOFTWARE\Wow6432Node\MSI\One Dragon Center\Component\Mystic_Light\SDKv2\", "WorkDir");

      string path = string.Empty;

      string dat = "Mystic Light Online Data.dat";

      try
      {
        // Adds a separator only when the folder value does not already end in that subfolder; e.g.
        // "C:\Tools" becomes "C:\Tools\" plus the file name.
        if (dragon_center_path.IndexOf(@"Mystic_Light\") == -1)
        {
          path = dragon_center_path + "\\" + dat;
        }
        else
        {
          path = dragon_center_path + dat;
        }

        if (File.Exists(path))
        {
          string s = "";
          StringBuilder sb = new StringBuilder();
          using (StreamReader sr = new StreamReader(path))
          {
            while ((s = sr.ReadLine()) != null)
            {
              sb.AppendLine(s);
            }
          }

          // Same layout as GetOnlineDataTime: seven leading characters dropped, the rest
          // decrypted, here with CryptoKey.
          s = C_Encrypt.DecryptBase64(sb.ToString(7, sb.Length - 7), CryptoKey);

          if (!string.IsNullOrWhiteSpace(s))
          {
            bool next_read = false;
            // Every line after the first one containing "[SyncData]" is kept, marker excluded,
            // including blank lines and the empty entry left by a trailing "\r\n"; text
            // "A\r\n[SyncData]\r\nB\r\n" adds "B" and "".
            foreach (string str in new List<string>(s.Split(new string[] { "\r\n" }, StringSplitOptions.None).ToList()))
            {
              if (next_read)
              {
                ListData.Add(str);
              }

              if (str.IndexOf("[SyncData]") > -1)
              {
                next_read = true;
              }
            }
          }

          // The built-in list is used only when the file exists; a missing file leaves ListData as
          // it was.
          if (ListData.Count == 0)
          {
            ListData.Clear();
            ListData = new List<string>(ListData_Backup);
          }
        }
        else
        {
          path = dragon_center_path + @"Data\Mystic Light Support List Data.dat";
        }
      }
      catch
      {
      }
    }

    /***** Decrypt *****/

    /***** General *****/

    static string GetExternalKeyValue(string ExternalKeyPath, string KeyName)
    {
      // Any registry failure, a missing key, or a missing value all give an empty string, so
      // callers never receive null.
      try
      {
        RegistryKey rk64 = null;
        rk64 = Registry.LocalMachine.OpenSubKey(ExternalKeyPath);

        if (rk64 == null)
        {
          return "";
        }

        // The default "" passed to GetValue is what is returned when the key exists but the value
        // name does not.
        return rk64.GetValue(KeyName, "").ToString();
      }
      catch
      {
        return "";
      }
    }

    /***** General *****/
  }
}
