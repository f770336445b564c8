/*
 * Reads and writes an INI file through the Win32 private-profile functions, passing section names
 * and values as null-terminated UTF-8 bytes. Square brackets in section names are escaped before
 * each call and restored when sections are listed, and that listing parses the raw file text
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace SC2_Lobby_Notificator {
    class IniFile {
        public string path;

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(byte[] section,
            string key, byte[] val, string filePath);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(byte[] section,
            string key, byte[] def, byte[] retVal,
            int size, string filePath);

        public IniFile(string inipath) {
            path = inipath;
        }

        // brackets would end the section name, so they are written as "{" and "}" in quotes
        private string EscapeStringForINIFile(string input) {
            // Example: a[b] becomes a"{"b"}", which recoverStringFromINIFile maps back.
            return input.Replace("[", @"""{""").Replace("]", @"""}""");
        }
        /// <summary>
        /// Reverses EscapeStringForINIFile so callers see the original section name.
        /// </summary>
        private string recoverStringFromINIFile(string input) {
            return input.Replace(@"""{""", "[").Replace(@"""}""", "]");
        }

        public void WriteINI(string section, string key, string value) {
            WritePrivateProfileString(Encoding.GetEncoding("utf-8").GetBytes(EscapeStringForINIFile(section) + "\0"), key, Encoding.GetEncoding("utf-8").GetBytes(value + "\0"), path);
        }
        public void DeleteSection(string section) {
            // A null key tells WritePrivateProfileString to remove the whole section.
            WritePrivateProfileString(Encoding.GetEncoding("utf-8").GetBytes(EscapeStringForINIFile(section) + "\0"), null, null, path);
        }

        public string ReadINI(string section, string key) {
            byte[] retVal = new byte[1024];
            // Only 255 bytes are offered to the API; the returned count excludes the terminator,
            // so GetString decodes just the value.
            int size = GetPrivateProfileString(Encoding.GetEncoding("utf-8").GetBytes(EscapeStringForINIFile(section) + "\0"), key, null, retVal, 255, path);
            return Encoding.GetEncoding("utf-8").GetString(retVal, 0, size).Trim();
        }

        public List<string> GetAllSectionsNames() {
            string[] sectionStrings = System.IO.File.ReadAllText(path).Split(new string[] { "\r\n" }, StringSplitOptions.None);
            List<string> sectionNames = new List<string>();
            foreach (string sectionString in sectionStrings) {
                if (sectionString == "") continue;
                // Only lines wrapped exactly in brackets count, so trailing spaces or comments
                // after the bracket make a line be skipped.
                if (sectionString[0] == '[' && sectionString[sectionString.Length - 1] == ']') {
                    sectionNames.Add(recoverStringFromINIFile(sectionString.Substring(1, sectionString.Length - 2)));
                }
            }
            return sectionNames;
        }
    }
}
