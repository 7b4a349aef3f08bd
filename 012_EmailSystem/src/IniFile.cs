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
            System.Text.StringBuilder temp = new System.Text.StringBuilder(255);
            int i = GetPrivateProfileString(s, Key, "", temp,
                                            255, path);
            return temp.ToString();
        }
    }
}
