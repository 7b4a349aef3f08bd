/*
 * Stores key-value pairs in an INI file at a fixed path. Writes go through the Win32 profile API,
 * while reads parse the file text directly. Both paths replace square brackets in the section name
 * with '-', so a value written under such a name is found again when read with the same name.
 */
using System;
using System.Text;

using System.IO;
using System.Runtime.InteropServices;

namespace Email_System
{
    public class IniFile
    {
        public string path;

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section,
            string key, string val, string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section,
                 string key, string def, System.Text.StringBuilder retVal,
            int size, string filePath);

        /// <summary>
        /// INIFile Constructor.
        /// </summary>

        public IniFile(string INIPath)
        {
            path = INIPath;
        }

        /// <summary>
        /// Write Data to the INI File
        /// </summary>
        public void IniWriteValue(string Section, string Key, string Value)
        {
            // For example, "[a]" becomes "-a-", which keeps the section header well formed.
            string s = Section;
            s = s.Replace("[", "-");
            s = s.Replace("]", "-");
            WritePrivateProfileString(s, Key, Value, path);
        }

        /// <summary>
        /// Read Data Value From the Ini File
        /// </summary>
        public string IniReadValue(string Section, string Key)
        {
            string s = Section;
            s = s.Replace("[", "-");
            s = s.Replace("]", "-");
            string section = null;
            // A missing file is treated as empty. The first matching key in the matching section
            // wins, with section and key compared case-insensitively. Values are trimmed, so "
            // Port = 25 " under [Mail], read with key "port", returns "25".
            foreach (string line in File.Exists(path) ? File.ReadAllLines(path) : new string[0])
            {
                string l = line.Trim();
                if (l.StartsWith("[") && l.EndsWith("]"))
                    section = l.Substring(1, l.Length - 2).Trim();
                else if (string.Equals(section, s, StringComparison.OrdinalIgnoreCase) && l.IndexOf('=') > 0
                    && string.Equals(l.Substring(0, l.IndexOf('=')).Trim(), Key, StringComparison.OrdinalIgnoreCase))
                    return l.Substring(l.IndexOf('=') + 1).Trim();
            }
            return "";
        }
    }
}
