// Stands in for UnityEngine.PlayerPrefs: keys kept in memory, saved to a plain text file (env PLAYERPREFS_FILE, default PlayerPrefs.txt).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Saved keys. The file is read on first use; Save writes one key a line:
    /// type (i or s), key and value separated by tabs, with \ tab and newline escaped.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> keys;

        // Makes the next use read the file again (EngineLoop.Reset).
        internal static void Unload()
        {
            keys = null;
        }

        private static string FilePath()
        {
            string strPath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
            return string.IsNullOrEmpty(strPath) ? "PlayerPrefs.txt" : strPath;
        }

        private static Dictionary<string, object> Keys()
        {
            if (keys != null)
                return keys;
            keys = new Dictionary<string, object>();
            string strPath = FilePath();
            if (File.Exists(strPath))
            {
                foreach (string strLine in File.ReadAllLines(strPath, Encoding.UTF8))
                {
                    string[] fields = strLine.Split('\t');
                    if (fields.Length != 3)
                        continue;
                    string strKey = Unescape(fields[1]);
                    string strValue = Unescape(fields[2]);
                    if (fields[0] == "i")
                        keys[strKey] = int.Parse(strValue);
                    else
                        keys[strKey] = strValue;
                }
            }
            return keys;
        }

        public static bool HasKey(string key)
        {
            return Keys().ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            object o;
            return Keys().TryGetValue(key, out o) && o is int ? (int)o : 0;
        }

        public static string GetString(string key)
        {
            object o;
            return Keys().TryGetValue(key, out o) && o is string ? (string)o : string.Empty;
        }

        public static void SetInt(string key, int value)
        {
            Keys()[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Keys()[key] = value ?? string.Empty;
        }

        /// <summary>
        /// Unlike Unity, which keeps these keys in a platform store such as the registry and also
        /// saves them when the application quits, this stub writes them only here, to the text file
        /// from FilePath.
        /// </summary>
        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in Keys())
            {
                sb.Append(kv.Value is int ? "i" : "s").Append('\t').Append(Escape(kv.Key)).Append('\t');
                sb.Append(Escape(kv.Value is int ? ((int)kv.Value).ToString() : (string)kv.Value)).Append('\n');
            }
            string strPath = FilePath();
            string strDir = Path.GetDirectoryName(Path.GetFullPath(strPath));
            Directory.CreateDirectory(strDir);
            File.WriteAllText(strPath, sb.ToString(), new UTF8Encoding(false));
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }
    }
}
