using System;
using System.Windows.Forms;

namespace TalviDex
{
    /// <summary>
    /// One keyboard key of a mapping, with its hold or press choice and the state used while it is
    /// emulated.
    /// </summary>
    public class VirtualKey
    {
        #region Enums
        /// <summary>
        /// Hold handling walks keyIdle, then KeyDown, then KeyUp, then back to keyIdle.
        /// </summary>
        public enum keyState
        {
            keyIdle,
            KeyDown,
            KeyUp
        }
        #endregion

        #region Globals
        /// <summary>
        /// Key to be emulated
        /// </summary>
        Keys keyToEmulate;
        public Keys KeyToEmulate
        {
            get { return keyToEmulate; }
        }
        bool isModifier;
        public bool IsModifier
        {
            get { return isModifier; }
        }
        Keys modifier;
        public Keys Modifier
        {
            get { return modifier; }
        }
        /// <summary>
        /// Choose to Hold the key or only to press the key
        /// </summary>
        bool holdKey;
        public bool HoldKey
        {
            get { return holdKey; }
        }
        /// <summary>
        /// Emulated key state
        /// </summary>
        keyState state;
        #endregion

        public VirtualKey(Keys key, bool pressOrHold)
        {
            // A Keys value that prints as more than one comma-separated name is split. The first
            // name becomes the key and the second the modifier.
            string[] splitStr = key.ToString().Split(',');

            if (splitStr.Length > 1)
            {
                KeysConverter kc = new KeysConverter();
                modifier = (Keys)kc.ConvertFromString(splitStr[1]);
                keyToEmulate = (Keys)kc.ConvertFromString(splitStr[0]);
                isModifier = true;
            }
            else
            {
                keyToEmulate = key;
                isModifier = false;
            }            
            holdKey = pressOrHold;
            // Every key starts idle, which HoldKey needs before it can send anything.
            state = keyState.keyIdle;
        }

        /// <summary>
        /// Convert to to IDLE after pressing key
        /// </summary>
        public void SetKeyState(keyState newState)
        {
            this.state = newState;
        }

        /// <summary>
        /// KeyState Sanity Checks
        /// </summary>
        public bool IsKeyDown()
        {
            return (state == keyState.KeyDown);
        }
        public bool IsKeyUp()
        {
            return (state == keyState.KeyUp);
        }
        public bool IsKeyIdle()
        {
            return (state == keyState.keyIdle);
        }
    }
}
