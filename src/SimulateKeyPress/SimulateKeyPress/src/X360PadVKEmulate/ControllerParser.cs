using System;
using System.Windows.Forms;
using System.Linq;

using Microsoft.Xna.Framework.Input;

using GTA;

namespace TalviDex
{
    /// <summary>
    /// Turns mapping-file text into XNA Buttons values and WinForms Keys values.
    /// </summary>
    public class ControllerParser
    {
        #region Controller Parsing Stuff
        /// <summary>
        /// Mapping xbox360 controller using button names in string form, SINGLE PRESS ONLY
        /// </summary>
        public Buttons[] MapButtons(IniFile iniFile, string section, string action)
        {
            // Each comma-separated name becomes one button of a combo. For example "LB,A" gives
            // two buttons that must all be held together.
            string[] buttonCombos = CheckForButtonCombo(iniFile.IniReadValue(section, action).Trim());
            
            Buttons[] combinedButton = new Buttons[buttonCombos.Count<string>()];
            for(int i = 0; i < buttonCombos.Count<string>(); i++)
            {
                combinedButton[i] = StringToXboxButton(buttonCombos[i]);
            }

            return combinedButton;
        }

        public Buttons[] MapButtons(string buttonString)
        {
            string[] buttonCombos = CheckForButtonCombo(buttonString);

            // An empty string still splits into one empty element, so the result is one invalid
            // button, never an empty array.
            Buttons[] combinedButton = new Buttons[buttonCombos.Count<string>()];
            for(int i = 0; i < buttonCombos.Count<string>(); i++)
            {
                combinedButton[i] = StringToXboxButton(buttonCombos[i]);
            }

            return combinedButton;
        }

        /// <summary>
        /// Parsing for the GamePad
        /// Using String Name to correlate to XboX 360 button then return the button
        /// </summary>
        public Buttons StringToXboxButton(string potentialButton)
        {
            // (Buttons)(-1) marks an unrecognised name; CheckButtonIsValid tests for exactly this
            // value.
            Buttons xboxButton = (Buttons)(-1);
            
            // Names are matched after trimming and are case-sensitive, so "lb" is rejected.
            switch (potentialButton.Trim())
            {
                case ("LB"):
                    xboxButton = (Buttons.LeftShoulder);
                    break;
                case ("RB"):
                    xboxButton = (Buttons.RightShoulder);
                    break;
                case ("DPAD_UP"):
                    xboxButton = (Buttons.DPadUp);
                    break;
                case ("DPAD_DOWN"):
                    xboxButton = (Buttons.DPadDown);
                    break;
                case ("DPAD_LEFT"):
                    xboxButton = (Buttons.DPadLeft);
                    break;
                case ("DPAD_RIGHT"):
                    xboxButton = (Buttons.DPadRight);
                    break;
                case ("BACK"):
                    xboxButton = (Buttons.Back);
                    break;
                case ("START"):
                    xboxButton = (Buttons.Start);
                    break;
                case ("HOME"):
                    xboxButton = (Buttons.BigButton);
                    break;
                case ("Y"):
                    xboxButton = (Buttons.Y);
                    break;
                case ("X"):
                    xboxButton = (Buttons.X);
                    break;
                case ("B"):
                    xboxButton = (Buttons.B);
                    break;
                case ("A"):
                    xboxButton = (Buttons.A);
                    break;
                case ("LS"):
                    xboxButton = (Buttons.LeftStick);
                    break;
                case ("RS"):
                    xboxButton = (Buttons.RightStick);
                    break;
                default:
                    Game.Console.Print( "ControllerParsing : XBOX360 button not recognised, " + potentialButton + ", NOT VALID!");
                    break;
            }
            return xboxButton;
        }

        public bool CheckButtonIsValid(Buttons button)
        {
            if (button == (Buttons)(-1) )
            {
                Game.Console.Print( "ControllerParsing: Button is invalid! " + button.ToString());
                return false;
            }
            return true;
        }
        #endregion

        #region Keyboard Parsing Stuff
        /// <summary>
        /// Parsing for the Keyboard gets string and return a keyboard key equivalent
        /// </summary>
        public Keys StringToKeyboardKey(string potentialKey)
        {
            KeysConverter kc = new KeysConverter();
            Keys keyboardKey = Keys.None;

            try
            {
                // A single character is upper-cased before lookup, so "a" is converted as "A".
                if (potentialKey.Length == 1)
                {
                    potentialKey = potentialKey.ToUpper();
                }

                // Only NotSupportedException is caught here; any other exception from the
                // converter reaches the caller.
                keyboardKey = (Keys)kc.ConvertFromString(potentialKey);
            }
            catch (NotSupportedException)
            {
                Game.Console.Print( "ControllerParsing: Keyboard button not recognised, " + potentialKey + ", NOT VALID!");
            }
            return keyboardKey;
        }

        public bool CheckKeyIsValid(Keys key)
        {
            // Keys.None is also the failure result of StringToKeyboardKey, so a mapping to None is
            // rejected as well.
            if (key == Keys.None)
                return false;
            return true;
        }

        /// <summary>
        /// Splits a comma separated combination of Keys/Buttons
        /// </summary>
        /// <returns>string[] Split array from the ini file read.</returns>
        public string[] CheckForButtonCombo(string potentialCombo)
        {
            //Split here
            return potentialCombo.Split(',');
        }
        #endregion
    }
}
