// Stand-in for the helper classes of the vendor's host SDK (CS_CommonAPI) that the plug-ins use:
// byte comparison, JSON, file reading, registry reading, string extensions and the capture service's
// message types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using Microsoft.Win32;

namespace CS_CommonAPI
{
    /// <summary>The messages that the game-capture service takes in its Input value.</summary>
    public enum messageType
    {
        VIDEO_SETTING_ENABLE,
        VIDEO_SETTING_MAXSIZE,
        VIDEO_GETTING_CURRENT_FOLDER_SIZE,
        VIDEO_REPLAY_HUD_ENABLE,
        HOTKEYS_REPLAY_CAPTURE,
        HOTKEYS_REPLAYHUD_HIDDEN
    }

    public static class C_API
    {
        /// <summary>Compares Length bytes of both arrays from Start: 0 when equal, else the first difference's sign.</summary>
        public static int CompareBytes(byte[] Source, byte[] Target, int Start, int Length)
        {
            for (int i = Start; i < Start + Length; i++)
            {
                if (i >= Source.Length || i >= Target.Length)
                    return Source.Length.CompareTo(Target.Length);
                if (Source[i] != Target[i])
                    return Source[i].CompareTo(Target[i]);
            }
            return 0;
        }
    }

    public static class C_JSON
    {
        public static string JSONSerializer<T>(T Data)
        {
            using (var ms = new MemoryStream())
            {
                new DataContractJsonSerializer(typeof(T)).WriteObject(ms, Data);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static T JSONDeSerializer<T>(string Json)
        {
            using (var ms = new MemoryStream(Encoding.UTF8.GetBytes(Json)))
                return (T)new DataContractJsonSerializer(typeof(T)).ReadObject(ms);
        }
    }

    /// <summary>The JSON helper of the lighting apps; the same contract as C_JSON.</summary>
    public static class EX_JSON
    {
        public static string JSONSerializer<T>(T Data) => C_JSON.JSONSerializer(Data);

        public static T JSONDeSerializer<T>(string Json) => C_JSON.JSONDeSerializer<T>(Json);
    }

    public static class C_File
    {
        public static string GetFileContent(string Path) => File.ReadAllText(Path);

        /// <summary>The file's lines; none when the file is missing.</summary>
        public static List<string> GetFileContent_List(string Path) => File.Exists(Path) ? File.ReadAllLines(Path).ToList() : new List<string>();
    }

    public static class C_Registry
    {
        /// <summary>A value of a key under HKEY_LOCAL_MACHINE, as text; "" when missing.</summary>
        public static string GetExternKeyValue(string Key, string Name) =>
            Convert.ToString(Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + Key.TrimEnd('\\'), Name, "") ?? "");
    }

    public static class StringExtension
    {
        public static bool IgnoreCaseContains(this string Source, string Value) =>
            Source.IndexOf(Value, StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>True when the text holds every one of the values, ignoring case.</summary>
        public static bool IgnoreCaseContains(this string Source, params string[] Values) =>
            Values.All(Source.IgnoreCaseContains);

        public static bool IgnoreCaseEquals(this string Source, string Value) =>
            string.Equals(Source, Value, StringComparison.OrdinalIgnoreCase);

        public static string[] SplitRemoveEmptyEntries(this string Source, params char[] Separators) =>
            Source.Split(Separators, StringSplitOptions.RemoveEmptyEntries);
    }
}
