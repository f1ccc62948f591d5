using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using GTA;
using GTA.Native;
using System.Collections;

namespace TalviDex
{
    /// <summary>
    /// Script that turns held controller button combos into emulated keyboard input, checked on
    /// each tick.
    /// </summary>
    public class SimulateKeyPress : Script
    {
        #region Globals
        X360PadVKEmulate gamePad;
        #endregion

        public SimulateKeyPress()
        {
            // Ticks run every 100 ms, so a combo that stays held is queued again about ten times a
            // second.
            this.Interval = 100; //10 PER SEC
            gamePad = new X360PadVKEmulate(1);

            if (!LoadSettings())
            {
                Game.Console.Print("Loading INI data has failed");
            }
            // The tick handler is attached only if the pad on port 1 was connected at
            // construction, so a pad plugged in later is never polled.
            if (gamePad.CurrentState.IsConnected)
            {
                this.Tick += new EventHandler(this.Input_Tick);
            }            
        }

        bool LoadSettings()
        {
            //Grab settings path
            int split = this.Filename.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            // Cuts off the file name and keeps the script's folder; the mapping file must sit
            // beside the script.
            string modfolder = this.Filename.Remove(split);
            
            //Load keys from File
            //->This handles the loading into the dictionary in X360PadVKEmulate
            if (!gamePad.LoadVKEmuFromFile(modfolder + System.IO.Path.DirectorySeparatorChar + "SimulateKeyPress.txt"))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Read the controller and emulate the mapped keys
        /// </summary>
        void Input_Tick(object sender, EventArgs e)
        {
            gamePad.UpdateVirtualKeys();

            ProcessKeys();
        }

        /// <summary>
        /// Cycle to process key
        /// </summary>
        void ProcessKeys()
        {
            // Removals go to a copy because the pipeline cannot be changed while foreach walks it;
            // the copy replaces it at the end.
            ArrayList tempList = new ArrayList(gamePad.keyPipeLine);

            foreach (VirtualKey[] vArray in gamePad.keyPipeLine)
            {
                for (int i = 0; i < vArray.Length; i++)
                {
                    // A one-key entry is always sent as a combined press and release in one pass,
                    // whatever its HoldKey setting.
                    if (vArray.Length == 1)
                    {
                        VKEmulate.SendKeyPress((int)vArray[i].KeyToEmulate);

                        vArray[i].SetKeyState(VirtualKey.keyState.keyIdle);
                    }
                    else if (vArray[i].HoldKey)
                    {
                        HoldKey(vArray[i]);
                    }
                    else if (!vArray[i].HoldKey)
                    {
                        PressKey(vArray[i]);
                    }

                    // An entry leaves the pipeline only once its last key is idle again, so held
                    // entries stay for several ticks.
                    if (i == vArray.Length - 1 && (vArray[i].IsKeyIdle()) )
                    {
                        tempList.Remove(vArray);
                    }
                }
            }

            gamePad.keyPipeLine = tempList;
        }

        void PressKey(VirtualKey vKey)
        {
            VKEmulate.SendKeyDown((int)vKey.KeyToEmulate);
            // Wait yields the script briefly between the down, press and up events.
            Wait(1);
            VKEmulate.SendKeyPress((int)vKey.KeyToEmulate); //for buzzer used SendKeyPress
            Wait(1);
            VKEmulate.SendKeyUp((int)vKey.KeyToEmulate);
            vKey.SetKeyState(VirtualKey.keyState.keyIdle);
        }

        /// <summary>
        /// One step per call: idle arms the key, the next tick sends down, the one after sends up.
        /// A held key is down for about one interval (100 ms).
        /// </summary>
        void HoldKey(VirtualKey vKey)
        {
            if (vKey.IsKeyIdle())
            {
                vKey.SetKeyState(VirtualKey.keyState.KeyDown);
            }
            else if (vKey.IsKeyDown())
            {
                VKEmulate.SendKeyDown((int)vKey.KeyToEmulate);
                vKey.SetKeyState(VirtualKey.keyState.KeyUp);
            }
            else if (vKey.IsKeyUp())
            {
                VKEmulate.SendKeyUp((int)vKey.KeyToEmulate);
                vKey.SetKeyState(VirtualKey.keyState.keyIdle);
            }
        }
    }
}
