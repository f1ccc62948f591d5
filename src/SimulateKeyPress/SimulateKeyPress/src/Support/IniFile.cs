using System;
using System.Runtime.InteropServices;
using System.Text;

using GTA;

namespace TalviDex
{
    /// <summary>
    /// Wrapper over the Win32 private-profile calls for a single INI file path.
    /// </summary>
    public class IniFile
    {
        public string path;

        /// <summary>
        /// Writing value to an INI File
        /// </summary>
        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// Getting value from an INI File
        /// </summary>
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        public IniFile(string INIPath)
        {
            path = INIPath;
        }

        /// <summary>
        /// Converting a string to simpler value using explicit paths
        /// </summary>
        public void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, this.path);
        }

        /// <summary>
        /// Transforming a value to a string using explicit paths
        /// </summary>
        public string IniReadValue(string Section, string Key)
        {
            StringBuilder temp = new StringBuilder(255);
            // The value is read into a 255-character buffer, so longer values come back cut short;
            // a missing key returns the empty default.
            GetPrivateProfileString(Section, Key, "", temp, 255, this.path);
            return temp.ToString();
        }

        #region Overloads
        /// <summary>
        /// Attempting to convert a given value to a Float
        /// </summary>
        /// <returns>true if value is able to convert, otherwise false</returns>
        public bool GetValueFromIni(ref float value, string section, string key)
        {
            // On any parse failure the caller's value is left unchanged and false is returned, so
            // the caller's default stands.
            try
            {
                // An empty or missing value fails with FormatException rather than reading as
                // zero. float.Parse follows the current culture's decimal separator.
                value = float.Parse(IniReadValue(section, key));
            }
            catch (ArgumentNullException)
            {
                GTA.Game.Console.Print(key + " value in ini file is invalid.");
                return false;
            }
            catch (FormatException)
            {
                GTA.Game.Console.Print(key + " value in ini file is invalid.");
                return false;
            }
            catch (OverflowException)
            {
                GTA.Game.Console.Print(key + " value in ini file is invalid.");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Attempting to convert a given value to a Integer
        /// </summary>
        /// <returns>true if value is able to convert, otherwise false</returns>
        public bool GetValueFromIni(ref int value, string section, string key)
        {
            try
            {
                // Values outside the Int32 range end up in the OverflowException branch.
                value = int.Parse(IniReadValue(section, key));
            }
            catch (ArgumentNullException)
            {
                GTA.Game.Console.Print(key + " value in ini file is invalid.");
                return false;
            }
            catch (FormatException)
            {
                GTA.Game.Console.Print(key + " value in ini file is invalid.");
                return false;
            }
            catch (OverflowException)
            {
                GTA.Game.Console.Print(key + " value in ini file is invalid.");
                return false;
            }
            return true;
        }
        #endregion
    }
}
