// The start: does ScriptHookDotNet's part for SimulateKeyPress, and no more. It plugs the pad in on port 1,
// creates the script, then reads standard input a line at a time: each line names the buttons held during
// one tick, as the mapping file names them (A, LB,RB); an empty line holds none. It ends at the end of input.
using System;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TalviDex;

namespace ScriptHost
{
    static class Program
    {
        static void Main()
        {
            GamePad.SetState(PlayerIndex.One, new GamePadState(true, 0));
            SimulateKeyPress script = new SimulateKeyPress();
            ControllerParser parser = new ControllerParser();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Buttons held = 0;
                if (line.Trim().Length > 0)
                {
                    foreach (Buttons button in parser.MapButtons(line))
                    {
                        if (parser.CheckButtonIsValid(button))
                        {
                            held |= button;
                        }
                    }
                }
                GamePad.SetState(PlayerIndex.One, new GamePadState(true, held));
                script.RaiseTick();
                Thread.Sleep(script.Interval);
            }
        }
    }
}
