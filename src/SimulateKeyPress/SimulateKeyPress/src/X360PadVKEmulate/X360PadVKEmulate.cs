using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using GTA;

namespace TalviDex
{
    /// <summary>
    /// Polls one Xbox 360 pad through XNA and queues the key sets whose button combos are fully
    /// held.
    /// </summary>
    public class X360PadVKEmulate
    {
        #region Globals
        /// <summary>
        /// controller's Current State
        /// </summary>
        GamePadState currentState;
        public GamePadState CurrentState
        {
            get { return currentState; }
        }
        /// <summary>
        /// Keystroke pipeline to keep track of keystrokes to emulate
        /// </summary>
        public ArrayList keyPipeLine;
        /// <summary>
        /// Dictionary of mapped onto virtual keys
        /// </summary>
        Dictionary<Buttons[], VirtualKey[]> vkMapping;
        /// <summary>
        /// Buttons[] keys compare by reference. Lookups work only with the array instances taken
        /// from Keys, and the same combo on two lines does not clash on Add.
        /// </summary>
        public Dictionary<Buttons[], VirtualKey[]> VKMapping
        {
            get { return vkMapping; }
        }
        /// <summary>
        /// XBOX 360 controller parser
        /// We understand the controller actions so we can parse out to XBOX360 API.
        /// </summary>
        ControllerParser controllerParser;
        /// <summary>
        /// Port to connect to.
        /// </summary>
        int connectedPort = -1;
        #endregion

        /// <summary>
        /// Ports 1 to 4 map to PlayerIndex One to Four. connectedPort stays -1 for any other port
        /// or a pad that is not connected, and then no later state is read.
        /// </summary>
        public X360PadVKEmulate(int portToConnect)
        {
            keyPipeLine = new ArrayList();
            controllerParser = new ControllerParser();
            vkMapping = new Dictionary<Buttons[], VirtualKey[]>();

            switch (portToConnect)
            {
                case 1:
                    if (GamePad.GetState(PlayerIndex.One).IsConnected)
                    {
                        currentState = GamePad.GetState(PlayerIndex.One);
                        connectedPort = portToConnect;
                    }
                    break;
                case 2:
                    if (GamePad.GetState(PlayerIndex.Two).IsConnected)
                    {
                        currentState = GamePad.GetState(PlayerIndex.Two);
                        connectedPort = portToConnect;
                    }
                    break;
                case 3:
                    if (GamePad.GetState(PlayerIndex.Three).IsConnected)
                    {
                        currentState = GamePad.GetState(PlayerIndex.Three);
                        connectedPort = portToConnect;
                    }
                    break;
                case 4:
                    if (GamePad.GetState(PlayerIndex.Four).IsConnected)
                    {
                        currentState = GamePad.GetState(PlayerIndex.Four);
                        connectedPort = portToConnect;
                    }
                    break;
                default:
                    Game.Console.Print("X360Pad : Port " + portToConnect + " is not Connected");
                    portToConnect = -1;
                    break;
            }
        }

        /// <summary>
        /// Reading from file then mapping keys accordingly to the virtual keys from dictionary
        /// </summary>
        public bool LoadVKEmuFromFile(string fileVKDir)
        {
            //Read from path given            
            StreamReader sr;
            // Only a missing file is reported here; other open failures, such as a missing
            // directory, propagate to the caller.
            try { sr = new StreamReader(fileVKDir); }
            catch (FileNotFoundException)
            { Game.Console.Print( "SimulateKeyPress: File not found for loading keys"); return false; }

            //Cycle
            int lineCount = 0;
            // Line format: comma-separated buttons, '=', then comma-separated keys, with braces
            // around the keys to hold them, e.g. "LB,A = {W}". Lines containing '#' anywhere or
            // starting with a space are skipped.
            while (!sr.EndOfStream)
            {
                lineCount++;
                //Read
                string line = sr.ReadLine();
                line.Trim();
                //Check if commented or not
                if (line.Length == 0 || line.Contains("#") || line[0] == ' ' || line[0] == '\n') //Empty Space Chars two
                {
                }
                else
                {
                    //Split into button and key action
                    string[] keyPair = line.Split('=');

                    //Getting the controller buttons
                    Buttons[] buttons = controllerParser.MapButtons(keyPair[0]);

                    //Checking if the buttons are valid
                    for (int i = 0; i < buttons.Length; i++)
                    {
                        // Any bad button or key aborts the whole load and clears mappings already
                        // added, so the file loads entirely or not at all.
                        if (!controllerParser.CheckButtonIsValid(buttons[i]) )
                        {
                            sr.Close();
                            vkMapping.Clear();
                            return false;
                        }
                    }

                    //Left and Right Trim keyboards to allow robust parsing
                    keyPair[1] = keyPair[1].Trim();
                    Game.Console.Print(keyPair[1].Length.ToString() );
                    char start = keyPair[1].ElementAt(0);
                    char end = keyPair[1].ElementAt(keyPair[1].Length - 1);
                    //Identify if Hold Key 
                    bool pressHoldType = false;
                    // Braces around the whole key list mark every key on that line as held rather
                    // than pressed.
                    if (start == '{' && end == '}')
                    {
                        pressHoldType = true;
                        keyPair[1] = keyPair[1].Replace('{', ' ');
                        keyPair[1] = keyPair[1].Replace('}', ' ');
                        keyPair[1] = keyPair[1].Trim(); //clean keys
                    }

                    //Split keys
                    string[] keys = keyPair[1].Split(','); 
                    //Create keys from string
                    VirtualKey[] virtualKeys = new VirtualKey[keys.Length];
                    for (int i = 0; i < keys.Length; i++)
                    {
                        string keyStr = "";
                        Keys keyboardKey;
                        try
                        {
                            //Trim the keys
                            keyStr = keys[i].Trim();                            
                            //Convert
                            keyboardKey = controllerParser.StringToKeyboardKey(keyStr);
                        }
                        catch (ArgumentException)
                        {
                            Game.Console.Print( "SimulateKeyPress: Check you Keyboard data on line " + lineCount + " with " + keyStr);
                            sr.Close();
                            vkMapping.Clear(); //Wipe memory clean
                            return false;
                        }
                        //Check if key is valid
                        if (!controllerParser.CheckKeyIsValid(keyboardKey))
                        {
                            sr.Close();
                            vkMapping.Clear();
                            return false;
                        }
                        // All keys from one line share the same hold setting.
                        virtualKeys[i] = new VirtualKey(keyboardKey, pressHoldType);
                    }

                    //Add to dict
                    vkMapping.Add(buttons, virtualKeys);
                }
            }
            sr.Close();
            return true;
        }

        private void UpdatePadState()
        {
            // With no connected port this message prints on every poll.
            switch (connectedPort)
            {
                case 1:
                    currentState = GamePad.GetState(PlayerIndex.One);
                    break;
                case 2:
                    currentState = GamePad.GetState(PlayerIndex.Two);
                    break;
                case 3:
                    currentState = GamePad.GetState(PlayerIndex.Three);
                    break;
                case 4:
                    currentState = GamePad.GetState(PlayerIndex.Four);
                    break;
                default:
                    Game.Console.Print("X360Pad: Cannot get state of controller");
                    break;
            }
        }

        public void UpdateVirtualKeys()
        {
            UpdatePadState();
            if (CurrentState.IsConnected)
            {
                bool keyActive;
                foreach (Buttons[] buttonArray in vkMapping.Keys)
                {
                    keyActive = false;
                    // A combo counts as active only when every button is down; the first released
                    // button ends the check.
                    foreach (Buttons btn in buttonArray)
                    {
                        if (CurrentState.IsButtonDown(btn ))
                        {
                            keyActive = true;
                        }
                        else
                        {
                            keyActive = false;
                            break;
                        }
                    }

                    if (keyActive)
                    {
                        // The same VirtualKey[] instance is added on each tick the combo stays
                        // held. The pipeline can therefore contain it several times, and its key
                        // states are shared between those entries.
                        keyPipeLine.Add( vkMapping[buttonArray] ); //It searches by key (the trigger button) not by value.
                        Game.Console.Print(keyPipeLine.Count.ToString());
                    }
                }
            }
        }
    }
}
