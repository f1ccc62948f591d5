// Stand-in for ScriptHookDotNet's GTA.Script, the base class of a script that the host loads and ticks.
using System;
using System.Threading;

namespace GTA
{
    public abstract class Script
    {
        /// <summary>
        /// Milliseconds between two ticks.
        /// </summary>
        public int Interval { get; set; }

        public event EventHandler Tick;

        /// <summary>
        /// Full path of the file of the script's own assembly.
        /// </summary>
        public string Filename
        {
            get { return GetType().Assembly.Location; }
        }

        public void Wait(int ms)
        {
            Thread.Sleep(ms);
        }

        /// <summary>
        /// The host's side: raises Tick once.
        /// </summary>
        public void RaiseTick()
        {
            if (Tick != null)
            {
                Tick(this, EventArgs.Empty);
            }
        }
    }
}
