using System;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using GTA;

//http://www.codeproject.com/Articles/14485/Generating-Windows-Input-Messages-Programmaticall

namespace TalviDex
{
    /// <summary>
    /// Builds Win32 INPUT records and injects them with SendInput. Each event carries both the
    /// virtual-key code and the matching scan code.
    /// </summary>
    public static class VKEmulate
    {
        #region Imported Dll Stuff
        [DllImport("user32.dll")]
        internal static extern uint MapVirtualKey(int uCode, int uMapType);
        #endregion

        #region Global Flags
        const int INPUT_MOUSE = 0; // v is one of INPUT_MOUSE, INPUT_KEYBOARD or INPUT_HARDWARE
        const int INPUT_KEYBOARD = 1; // see winuser.h
        const int INPUT_HARDWARE = 2;
        const int KEYEVENTF_EXTENDEDKEY = 0x0001; //key pressed
        const int KEYEVENTF_KEYUP = 0x0002; //key not pressed
        const int KEYEVENTF_SCANCODE = 0x0008; //No virtual key, only scancode
        const int KEYEVENTF_UNICODE = 0X0004; // If specified send WM_UNICODE message to capable apps
        const int MAPVK_VK_TO_VSC = 0x00; //from below on how keys will arrive from hardware
        const int MAPVK_VSC_TO_VK = 0x01;
        const int MAPVK_VK_TO_CHAR = 0x02;
        const int MAPVK_VSC_TO_VK_EX = 0x03;
        #endregion

        #region Structs
        /// <summary>
        /// Field order and layout must match the native INPUT: a type field followed by the union
        /// of mouse, keyboard and hardware records.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct INPUT
        {
            public uint Type;
            public MOUSEKEYBDHARDWAREINPUT Data;
        };

        /// <summary>
        /// All three members overlap at offset 0, mirroring the native union; its size is that of
        /// the largest member, MOUSEINPUT.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        internal struct MOUSEKEYBDHARDWAREINPUT
        {
            [FieldOffset(0)]
            public HARDWAREINPUT Hardware;
            [FieldOffset(0)]
            public KEYBDINPUT Keyboard;
            [FieldOffset(0)]
            public MOUSEINPUT Mouse;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct MOUSEINPUT
        {
            public int X;
            public int Y;
            public uint MouseData;
            public uint Flags; //how to press the mouse button
            public uint Time;
            /// <summary>
            /// IntPtr makes the struct size depend on process bitness; Marshal.SizeOf below picks
            /// that up.
            /// </summary>
            public IntPtr ExtraInfo;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct KEYBDINPUT
        {
            public ushort Vk;
            public ushort Scan;
            public uint Flags; //The way to press key
            public uint Time;
            public IntPtr ExtraInfo;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct HARDWAREINPUT
        {
            public uint Msg;
            public ushort ParamL;
            public ushort ParamH;
        }
        #endregion

        /// <summary>
        /// Internal function to send emulated Input
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint SendInput(uint numberOfInputs, INPUT[] inputs, int sizeOfInputStructure);

        /// <summary>
        /// Sending a Full key press For WASD (HOLD INDEFINITELY) , Not the GTA version of Alt or Tab
        /// </summary>
        /// <param name="keyCode"></param>
        public static void SendKeyPress(int keyCode)
        {
            // MAPVK_VK_TO_VSC translates through the current keyboard layout; a key with no
            // translation gives scan code 0.
            uint scanCode = MapVirtualKey(keyCode, MAPVK_VK_TO_VSC);

            //Press
            INPUT keyDown = new INPUT();
            keyDown.Type = INPUT_KEYBOARD;

            KEYBDINPUT kDInput = new KEYBDINPUT();
            kDInput.Vk = (ushort)keyCode; // The keycode to emulated
            kDInput.Scan = (ushort)scanCode;
            // KEYEVENTF_SCANCODE is not set, so Windows takes the key from Vk and the scan code
            // travels along with it.
            kDInput.Flags = KEYEVENTF_EXTENDEDKEY; //Key being pressed
            kDInput.Time = 0x00; //Not used
            kDInput.ExtraInfo = IntPtr.Zero; //Not used

            keyDown.Data.Keyboard = kDInput;

            //Release
            INPUT keyUp = new INPUT();
            keyUp.Type = INPUT_KEYBOARD;

            KEYBDINPUT kUInput = new KEYBDINPUT();
            kUInput.Vk = (ushort)keyCode;
            kUInput.Scan = (ushort)scanCode;
            kUInput.Flags = KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP; //Key is let go
            kUInput.Time = 0x00;
            kUInput.ExtraInfo = IntPtr.Zero;

            keyUp.Data.Keyboard = kUInput;

            //Finalise array
            INPUT[] emulatedInp = { keyDown, keyUp };

            // The size argument must be the marshalled size of INPUT or Windows rejects the call.
            // A return of 0 means nothing was inserted. The exception has no message, but
            // SetLastError makes the cause readable through Marshal.GetLastWin32Error.
            if (SendInput((uint)emulatedInp.Length, emulatedInp, Marshal.SizeOf(typeof(INPUT))) == 0)
                throw new Exception();
        }

        /// <summary>
        /// Sending ONLY key Press For Single Press Corresponding the KeyCode Parameter
        /// </summary>
        /// <param name="keyCode"></param>
        public static void SendKeyDown(int keyCode)
        {
            // Leaves the key pressed in Windows until a matching SendKeyUp is sent.
            uint scanCode = MapVirtualKey(keyCode, MAPVK_VK_TO_VSC);

            //Key Down
            INPUT keyDown = new INPUT();
            keyDown.Type = INPUT_KEYBOARD;

            KEYBDINPUT kDInput = new KEYBDINPUT();
            kDInput.Vk = (ushort)keyCode; // The keycode to emulated
            kDInput.Scan = (ushort)scanCode;
            kDInput.Flags = KEYEVENTF_EXTENDEDKEY; //Key being pressed
            kDInput.Time = 0x00; //Not used
            kDInput.ExtraInfo = IntPtr.Zero; //Not used

            keyDown.Data.Keyboard = kDInput;

            //Keyup is done in a different function

            INPUT[] emulatedInp = { keyDown };

            if (SendInput((uint)emulatedInp.Length, emulatedInp, Marshal.SizeOf(typeof(INPUT))) == 0)
            {
                throw new Exception();
            }
        }

        /// <summary>
        /// Sending just key Release for corresponding KeyCode Parameter
        /// </summary>
        /// <param name="keyCode"></param>
        public static void SendKeyUp(int keyCode)
        {
            // Sends only the release, so it pairs with an earlier SendKeyDown for the same code.
            uint scanCode = MapVirtualKey(keyCode, MAPVK_VK_TO_VSC);

            //Key Down is done in a different function

            //Key Up
            INPUT keyUp = new INPUT();
            keyUp.Type = INPUT_KEYBOARD;

            KEYBDINPUT kUInput = new KEYBDINPUT();
            kUInput.Vk = (ushort)keyCode;
            kUInput.Scan = (ushort)scanCode;
            kUInput.Flags = KEYEVENTF_EXTENDEDKEY | KEYEVENTF_KEYUP; //Key is let go
            kUInput.Time = 0x00;
            kUInput.ExtraInfo = IntPtr.Zero;

            keyUp.Data.Keyboard = kUInput;

            INPUT[] emulatedInp = { keyUp };

            if (SendInput((uint)emulatedInp.Length, emulatedInp, Marshal.SizeOf(typeof(INPUT))) == 0)
                throw new Exception();
        }
    }
}
